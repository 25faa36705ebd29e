/*
 * Links a reason code to one delivery item, identified by barcode or material number, with
 * quantity text and ICC and scanned flags.
 */
namespace Draravo.LiMA_NG.Model
{
    public class UnplannedReasonCodeItem
    {
        public int ReasonCodeId { get; set; }
        public int DeliveryId { get; set; }
        public string Barcode { get; set; }
        public string MaterialNumber { get; set; }
        public string Quantity { get; set; }
        public bool IsICC { get; set; }
        public bool IsScanned { get; set; }
    }
}
