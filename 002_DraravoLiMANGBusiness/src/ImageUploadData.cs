/*
 * Bundles a delivery number with its image data and receipt image data for upload; all three
 * values are set only through the constructor.
 */
namespace Draravo.LiMA_NG.Business
{
    public struct ImageUploadData
    {
        public ImageUploadData(string imageData, string deliveryNumber, string receiptImageData)
        {
            this.ImageData = imageData;
            this.DeliveryNumber = deliveryNumber;
            this.ReceiptImageData = receiptImageData;
        }

        public string ImageData { get; private set; }
        public string DeliveryNumber { get; private set; }
        public string ReceiptImageData { get; private set; }
    }
}
