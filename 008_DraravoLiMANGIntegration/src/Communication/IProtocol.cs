/*
 * Defines the contract a transport implementation must fulfil: a Version label, Configure and
 * Handshake for setup, Close, a file download returned as a Stream, and one asynchronous method
 * per server request type. Most of these methods return the server response as a string, while a
 * few return a plain Task. Parameter packs such as RegisterRequestParamPack and
 * ServerResponseRequestParamPack stand in for long argument lists.
 */
using Draravo.LiMA_NG.Model;
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Integration.Communication
{
    /// <summary>
    /// Register kinds passed as regType to SendMaterialRegisterDownloadStreamingRequest. With no
    /// explicit values, the members number 0 to 7 in declaration order, so inserting or reordering
    /// members shifts the numbers of those after it.
    /// </summary>
    public enum RegiserStreamingRegisterType
    {
        Materials,
        MaterialDescriptions,
        HazardousMaterials,
        HazardousMaterialDescriptions,
        DangerousMaterials,
        DangerousMaterialDescriptions,
        UOM,
        MaterialBarcodes
    }

    public interface IProtocol
    {
        string Version { get; }

        void Configure(CommunicationConfigurationPack config);
        Task Handshake();
        void Close();
        Task<Stream> GetFileAsStream(string fileNameRemote);
        Task<string> SendUserAthenticateRequest(string userID, string plantID, string pwd);
        Task SendTransactionRequest(string DID, string trType, string userID, string plantID, string sequenceNbr, string payload);
        Task<string> SendMaterialRegisterDownloadStreamingRequest(string lastSync, string userID, string DID, RegiserStreamingRegisterType regType, string version);
        Task<string> SendSysInfoRequest(string plantID, string userID, string pwd, string DID);
        Task<string> SendRegisterNippRequest(RegisterRequestParamPackNIPP paramsPack);
        /// <summary>
        /// The last two parameters are optional and default to empty strings when a caller calls
        /// through this interface.
        /// </summary>
        Task SendImageUploadRequest(string DID, string deliveryNr, string userID, string plantID, string payload, string materialNumber = "", string TypeID = "");
        Task SendTransactionLogRequest(string userID, string DID, string payload);
        Task<string> SendPrinterLayoutRequest(string userID, string plantID, string DID, string version, bool isNIPP);
        Task<string> SendRegisterRequest(RegisterRequestParamPack paramsPack);
        Task<string> SendConfigurableGasesRequest(string userID, string plantID, string lastSync, string DID, string version);
        Task<string> SendOrderRequest(string userID, string plantID, string DID, bool downloadShipment, string number);
        Task<string> SendProductMediatorNippRequest(string userID, string plantID, string cluster, string lastSync, string DID);
        Task<string> SendGetSerialMaterialRequest(string userID, string plantID, string DID, string version, string payload);
        Task<string> SendCylinderLookupRequest(string userID, string plantID, string payload);
        Task<string> SendBatchNoRFCRequest(string plantID, string region, string lastSync, string DID);
        /// <summary>
        /// This method and SendProductMediatorRequest take no arguments and return a plain Task, so
        /// callers get completion but no response text.
        /// </summary>
        Task SendDuplicatesRequest();
        Task<string> SendLanguagesRequest(string plantID, string userID);
        Task SendProductMediatorRequest();
        Task<string> SendChangePasswordRequest(string userID, string oldPwd, string newPwd);
        Task<string> SendUnDescriptionRequest(string userID, string plantID, string lastSync, string DID);
        Task<string> SendServerResponseRequest(ServerResponseRequestParamPack paramsPack);
        Task<string> SendSendUGCRequest(string userID, string DID, string payload);
        Task<string> SendTripDownloadRequestNipp(ServerResponseRequestParamPack paramsPack);
        Task<string> SendParagonEvents(List<ParagonEvent> pargonEventList, string userId, string deviceId);
        /// <summary>
        /// This is the only request method that returns its result directly rather than as a Task.
        /// The dictionary supplies query-string values for the returned SignalR hub connection.
        /// </summary>
        HubConnection SendSignalRRequest(Dictionary<string,string> querystringData);
        Task<string> SendGetDeviceSettingRequest(string userID, string plantID);
    }
}
