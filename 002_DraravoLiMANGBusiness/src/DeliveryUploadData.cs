/*
 * Carries one delivery's upload XML with its delivery and trip IDs, sequence number and delivery
 * number, all set through the constructor.
 */
namespace Draravo.LiMA_NG.Business
{
    public struct DeliveryUploadData
    {
        public DeliveryUploadData(string deliveryXMLData, int deliveryId, int tripId, string seqnum, string delnum)
        {
            this.DeliveryXMLData = deliveryXMLData;
            this.DeliveryId = deliveryId;
            this.TripId = tripId;
            this.SeqNum = seqnum;
            this.DeliveryNum = delnum;
        }

        public string DeliveryXMLData { get; private set; }
        public int DeliveryId { get; private set; }
        /// <summary>
        /// Only TripId can be reassigned after construction.
        /// </summary>
        public int TripId { get;  set; }
        public string SeqNum { get; private set; }
        public string DeliveryNum { get; private set; }
    }
}
