using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// The NIPP barcode checks the controllers call.
    /// </summary>
    public partial class CoreBusinessProcessNIPP
    {
        /// <summary>
        /// Checks a barcode as the GenFive process does; the NIPP backends have no temporary tags,
        /// so a temp tag is not accepted. A valid barcode comes back as "Valid" followed by the
        /// serial, as the Impress callers read it (Substring(5)); otherwise the check's result.
        /// An inventory reads the material as the Intouch check gives it ("#$#").
        /// </summary>
        public string ValidateBarcode(string barcode, bool isScanned, bool isFromInventory = false, bool isFromDirectDelivery = false)
        {
            if (isFromInventory)
            {
                return ValidateBarcodeOnly(barcode, isScanned, isFromDirectDelivery);
            }

            var result = new CoreBusinessProcessGenFive().ValidateBarcode(barcode, false, isScanned, isFromDirectDelivery);
            return result == LNGResourceManager.Instance.GetString("Valid") ? result + barcode : result;
        }

        /// <summary>
        /// The barcode check alone, for the Intouch backend. A valid cylinder that the synchronised
        /// cylinder batch register knows comes back with its material as the callers split it:
        /// the check's result, material number, serial and batch joined by "#$#".
        /// </summary>
        public string ValidateBarcodeOnly(string barcode, bool isScanned, bool isFromDirectDelivery = false)
        {
            var result = new CoreBusinessProcessGenFive().ValidateBarcode(barcode, false, isScanned, isFromDirectDelivery);
            if (result == LNGResourceManager.Instance.GetString("Valid"))
            {
                var batch = DataAccessManager.GetProductFromBatchData(barcode).Result;
                if (batch != null && !string.IsNullOrEmpty(batch.productcode))
                {
                    return string.Join("#$#", result, batch.productcode, batch.serialnbr, batch.batchnbr);
                }
            }

            return result;
        }
    }
}
