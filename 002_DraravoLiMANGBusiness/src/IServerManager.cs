using Draravo.LiMA_NG.Business.Others;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// Server operations: sync, transaction upload, login, trip and shipment download and device
    /// settings.
    /// </summary>
    public interface IServerManager
    {
        /// <summary>
        /// event that informs to update the User Interface with progress(eg. progress bar)
        /// </summary>        
        event EventHandler OnProgressUpdate;

        /// <summary>
        /// Perform server sync.
        /// If fullSync is true then pull all data from server
        /// else pull transactional data i.e both plantdata and customer data
        /// </summary>
        Task<SyncResult> Sync(bool fullSync);

        /// <summary>
        /// Perform server sync for only uploadTransaction
        /// </summary>
        Task<TransactionsUploadResult> UploadTransactions();

        /// <summary>
        /// Register the device for cylinder status push - P.A.A.P.
        /// </summary>
        Task RegisterDeviceForCylinderStatusPush(bool isDisconnected = false);

        /// <summary>
        /// Uploads one transaction, while UploadTransactions sends all pending ones.
        /// </summary>
        Task<TransactionsUploadResult> UploadTransaction(ITransaction tr);
        /// <summary>
        /// By default handling the result also deletes the trip; pass false to keep it.
        /// </summary>
        Task ProcessTransactionUploadResult(TransactionsUploadResult result, bool deleteTrip = true);

        /// <summary>
        /// Update User Password
        /// </summary>
        /// <param name="newPwd">New Password provided by the user in client app</param>
        /// <returns></returns>
        Task<string> UpdateUserPassword(string newPwd);
        /// <summary>
        /// Validates the login parameters with backend authentication service 
        /// </summary>
        /// <param name="userID">Login User ID Textbox</param>
        /// <param name="plantID">Login Plant Textbox</param>
        /// <param name="pwd">Login Password Textbox. Actual password typed by user</param>
        Task ValidateUser(string userID, string plantID, string pwd);

        Task<object> GetSerialMaterials(SerialMaterialRequest serialMaterialRequestData);

        Task<bool> UploadUGC(string payload);

        /// <summary>
        /// param holds the date, trip number or delivery that matches tripType.
        /// </summary>
        Task<TripDownloadResultPack> DownloadTrip(TripRequestType tripType, string param, bool isPaperlessDelivery, bool isDownloadNewDel);

        Task<ShipmentDownloadResultPack> DownloadShipment(ShipmentRequestType shipmentType, string param, bool isManualEntry);

        /// <summary>
        /// Asks the server about a container barcode for the given material and context and returns
        /// its reply as text.
        /// </summary>
        Task<string> OnlineContainerCheck(string barcode, string materialNumber, bool isReturn, bool isComplaint, string context, int stockType);

        /// <summary>
        /// Upload the captured paragonEvent List to backend
        /// </summary>
        /// <param name="paragonEventList"></param>
        /// <returns></returns>
        Task<string> UploadEvent(List<ParagonEvent> paragonEventList);

        /// <summary>
        /// Get all settings for the current Client from Server
        /// </summary>
        Task<Dictionary<string, string>> GetDeviceSettings(string userId, string plantId);
    }

    /// <summary>
    /// Selects whether DownloadShipment looks up by shipment or by delivery.
    /// </summary>
    public enum ShipmentRequestType
    {
        Shipment,
        Delivery,
        // the names other callers use for the members above
        SingleDelivery = Delivery,
        MultipleDelivery = Shipment
    }

    public enum TripRequestType
    {
        TripByDate,
        TripByNumber,
        SingleDelivery,
        // the names other callers use for the members above (a trip number entered by hand is a
        // trip by number)
        MANUALDOWNLOAD = TripByNumber,
        ByDate = TripByDate,
        SpecificTrip = TripByNumber,
        TripRequestByDeliveryNumber = SingleDelivery
    }
}
