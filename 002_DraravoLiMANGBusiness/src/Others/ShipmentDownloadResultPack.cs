/*
 * Holds the outcome of a shipment download: a result code plus two optional text fields that
 * default to empty strings. Result is fixed at construction, while the two strings can still be
 * set afterwards.
 */
namespace Draravo.LiMA_NG.Business.Others
{
    public sealed class ShipmentDownloadResultPack
    {
        #region CONSTRUCTORS

        public ShipmentDownloadResultPack(ShipmentDownloadResult result,
            string existingDelNum = "", string numOfDownloadedDel = "")
        {
            Result = result;
            ExistingDeliveryNumbers = existingDelNum;
            NumberOfDownloadedDeliveries = numOfDownloadedDel;
        }

        #endregion

        #region PROPERTIES

        public ShipmentDownloadResult Result { get; private set; }
        public string ExistingDeliveryNumbers { get; set; }
        public string NumberOfDownloadedDeliveries { get; set; }

        #endregion

        #region ENUMS

        public enum ShipmentDownloadResult
        {
            OK,
            EmptyResponse,
            HasDuplicates,
            RequestFailure,
            InvalidResponse,
            // the names other callers use for the members above
            AddNewSuccess = OK,
            DuplicateFound = HasDuplicates,
            NoSuchFile = EmptyResponse
        }

        #endregion
    }
}
