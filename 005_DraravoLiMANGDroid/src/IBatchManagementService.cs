/*
 * Batch handling contract: validate vendor batch management and batch input, add scanned or typed
 * batch data to a delivery, save NICC batch data, close ICC and NICC fragments.
 */
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Droid
{
    public interface IBatchManagementService
    {
        bool ValidateVendorBatchManagement(string materialNumber);
        LNGControllerResult ValidateBatchInputData(string batchNumber, string batchQuantity);
        void CloseICCBatchFragment();
        /// <summary>
        /// batchNumber defaults to an empty string when omitted.
        /// </summary>
        void ProcessICCBatchDataToDelivery(string materialNumber,string barcode,int isScanned, string batchNumber = "");
        void CloseNICCBatchFragment(string materialNumber, int isReturn, bool isBatchInfoSaved);
        Task<LNGControllerResult> SaveNICCBatchData(System.Collections.Generic.Dictionary<string, object> inputData);

    }
}
