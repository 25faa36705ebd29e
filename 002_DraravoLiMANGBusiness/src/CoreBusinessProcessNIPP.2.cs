namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// The NIPP barcode checks the controllers call.
    /// </summary>
    public partial class CoreBusinessProcessNIPP
    {
        /// <summary>
        /// Checks a barcode as the GenFive process does; the NIPP backends have no temporary tags,
        /// so a temp tag is not accepted. Returns the error text, empty when the barcode is valid.
        /// </summary>
        public string ValidateBarcode(string barcode, bool isScanned, bool isFromInventory = false, bool isFromDirectDelivery = false)
        {
            return new CoreBusinessProcessGenFive().ValidateBarcode(barcode, false, isScanned, isFromDirectDelivery);
        }

        /// <summary>
        /// The barcode check alone, for the Intouch backend.
        /// </summary>
        public string ValidateBarcodeOnly(string barcode, bool isScanned, bool isFromDirectDelivery = false)
        {
            return new CoreBusinessProcessGenFive().ValidateBarcode(barcode, false, isScanned, isFromDirectDelivery);
        }
    }
}
