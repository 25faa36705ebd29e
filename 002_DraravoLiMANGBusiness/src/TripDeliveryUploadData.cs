/*
 * Holds a trip delivery's upload XML with its delivery ID, trip ID, sequence number and delivery
 * number; every property is set only through the constructor and cannot be changed afterwards.
 */
namespace Draravo.LiMA_NG.Business
{
    public struct TripDeliveryUploadData
    {
        public TripDeliveryUploadData(string deliveryXMLData, int deliveryId, int tripId, string seqnum, string deliveryNumber)
        {
            this.DeliveryXMLData = deliveryXMLData;
            this.DeliveryId = deliveryId;
            this.TripId = tripId;
            this.SeqNum = seqnum;
            this.DeliveryNumber = deliveryNumber;
        }

        public string DeliveryXMLData { get; private set; }
        public int DeliveryId { get; private set; }
        public int TripId { get; private set; }
        public string SeqNum { get; private set; }
        public string DeliveryNumber { get; private set; }

     }
}
