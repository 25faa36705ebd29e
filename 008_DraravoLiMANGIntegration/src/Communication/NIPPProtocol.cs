/*
 * Implements IProtocol under the name "NIPP". The Version property returns that fixed string,
 * while every other member, including an extra parameterless SendServerResponseRequest, throws
 * NotImplementedException when called. None of these methods is declared async, so the exception
 * is raised at the call itself instead of being stored in a returned Task. A caller therefore sees
 * it before any await. The class holds no state and needs no call order.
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
    /// No fields or constructor are declared, so instances come from the default constructor and
    /// have nothing to share or initialise.
    /// </summary>
    public class NIPPProtocol : IProtocol
    {
        /// <summary>
        /// Fixed label identifying this implementation. It reads no configuration, so it is the one
        /// member that can be read without an exception.
        /// </summary>
        public string Version
        {
            get
            {
                return "NIPP";
            }
        }

        public void Close()
        {
            throw new NotImplementedException();
        }

        public void Configure(CommunicationConfigurationPack config)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Task is written fully qualified here as System.Threading.Tasks.Task. This is the same
        /// type the interface names through its using directive, so the signatures still match.
        /// </summary>
        public System.Threading.Tasks.Task<Stream> GetFileAsStream(string fileNameRemote)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task Handshake()
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendBatchNoRFCRequest(string plantID, string region, string lastSync, string DID)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendChangePasswordRequest(string userID, string oldPwd, string newPwd)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendConfigurableGasesRequest(string userID, string plantID, string lastSync, string DID, string version)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendCylinderLookupRequest(string userID, string plantID, string payload)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task SendDuplicatesRequest()
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendGetSerialMaterialRequest(string userID, string plantID, string DID, string version, string payload)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Default values declared on this method apply only when it is called through an
        /// NIPPProtocol reference. Calls through IProtocol use the interface's defaults instead, so
        /// both must change together to stay in step.
        /// </summary>
        public System.Threading.Tasks.Task SendImageUploadRequest(string DID, string deliveryNr, string userID, string plantID, string payload, string materialNumber = "", string TypeID = "")
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendLanguagesRequest(string plantID, string userID)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendMaterialRegisterDownloadStreamingRequest(string lastSync, string userID, string DID, RegiserStreamingRegisterType regType, string version)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendOrderRequest(string userID, string plantID, string DID, bool downloadShipment, string number)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// isNIPP belongs to the shared interface signature and, like every other argument here, is
        /// not read.
        /// </summary>
        public System.Threading.Tasks.Task<string> SendPrinterLayoutRequest(string userID, string plantID, string DID, string version, bool isNIPP)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendProductMediatorNippRequest(string userID, string plantID, string cluster, string lastSync, string DID)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task SendProductMediatorRequest()
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendRegisterNippRequest(RegisterRequestParamPackNIPP paramsPack)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendRegisterRequest(RegisterRequestParamPack paramsPack)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendSendUGCRequest(string userID, string DID, string payload)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This parameterless overload is not a member of IProtocol, so it can be reached only
        /// through the concrete type. The interface member is the overload below that takes a
        /// ServerResponseRequestParamPack.
        /// </summary>
        public System.Threading.Tasks.Task SendServerResponseRequest()
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendServerResponseRequest(ServerResponseRequestParamPack paramsPack)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendSysInfoRequest(string plantID, string userID, string pwd, string DID)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task SendTransactionLogRequest(string userID, string DID, string payload)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task SendTransactionRequest(string DID, string trType, string userID, string plantID, string sequenceNbr, string payload)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendTripDownloadRequestNipp(ServerResponseRequestParamPack paramsPack)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendUnDescriptionRequest(string userID, string plantID, string lastSync, string DID)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendUserAthenticateRequest(string userID, string plantID, string pwd)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendParagonEvents(List<ParagonEvent> pargonEventList, string userId, string deviceId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Matches the interface by returning a HubConnection directly rather than a Task. Like the
        /// other members, it throws on invocation.
        /// </summary>
        public HubConnection SendSignalRRequest(Dictionary<string, string> querystringData)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<string> SendGetDeviceSettingRequest(string userID, string plantID)
        {
            throw new NotImplementedException();
        }
    }

}
