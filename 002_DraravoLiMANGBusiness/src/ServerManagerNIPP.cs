/*
 * Implements the server operations for a second backend type, where most requests go through a
 * Communicator session instead of hand-built URIs. Sync uploads transactions, loads languages and
 * sets the default language code and its ID. On Impress backends it also downloads products, gas
 * configuration and UN descriptions, then cylinders, registers and printer layouts, and saves the
 * sync time before applying the configured log level. A single static SignalR connection, shared
 * by all instances, receives cylinder status pushes and writes them straight into the data store.
 * User validation maps the numeric response code to a UserValidationException failure reason.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Serilog;
using System.IO;
using System.Xml.Serialization;
using Draravo.LiMA_NG.Integration.Communication;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// This class contains server methods for NIPP backend
    /// </summary>
    public class ServerManagerNIPP : ServerManagerBase
    {
        /// <inheritdoc/>
        public override async Task<Others.SyncResult> Sync(bool fullSync)
        {
            CoreBusinessProcessNIPP businessprocess = new CoreBusinessProcessNIPP();
            Others.RegisterManagerNIPP registerManagerNIPP = new Others.RegisterManagerNIPP();
            DataAccessManager das = new DataAccessManager();
            IntegrationManager im = new IntegrationManager();
            Others.SyncResult sr = new Others.SyncResult();

            //UPLOAD TRANSACTIONS (IF ANY THERE)
            Others.TransactionsUploadResult upr = await UploadTransactions();
            sr.RegisterTransactionUploadResult(upr);
            await ProcessTransactionUploadResult(upr);

            // The register sync result is attached to the overall result here. Only the full-sync
            // path below passes it on to be filled.
            Others.RegistersSyncResult rsr = new Others.RegistersSyncResult();
            sr.RegisterRegistersSyncResult(rsr);
            string languageCode = await businessprocess.ProcessLanguageData();
            // The languages just stored are loaded into the configuration, where the user's language is looked up.
            await ConfigurationManager.Instance.ReloadLanguageConfiguration();
            // The default language code is set before its ID is looked up, and that ID is then
            // passed to both register and printer-layout processing.
            CommonBase.DefaultLanguageCode = languageCode;
            Int32 defaultLanugageId = await DataAccessManager.GetLanguageId(languageCode);

            // Products, gas configuration and UN descriptions are downloaded only from Impress
            // backends. Cylinder, register and layout processing run for every backend type.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                await businessprocess.ProcessProductDownload();
                await businessprocess.ProcessConfigGas();
                await businessprocess.ProcessUnDescription();
            }

            await businessprocess.ProcessCylinderOnDownload(fullSync);

            // Plant registers are downloaded only on a full sync. The general register and
            // printer-layout steps below receive the flag and run on every sync.
            if (fullSync)
            {
                await registerManagerNIPP.ProcessRegisterMediatorForPlant(fullSync, rsr);
            }
            await registerManagerNIPP.ProcessRegisterMediator(fullSync, defaultLanugageId);

            await registerManagerNIPP.ProcessPrinterLayoutMediator(fullSync, defaultLanugageId);

            DateTime sNow = DateTime.Now;
            ConfigurationManager.Instance.LastSyncTime = sNow.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture);

            // save dates that matters to configManager
            await ConfigurationManager.Instance.Serialize(); 
            // The log level is read again from the configuration after it is saved, so a level
            // that arrived with this sync takes effect right away.
            NGLog.SetLogLevel(ConfigurationManager.Instance.checkByKeyInSection("Common", "LogLevel"));
            return sr;
        }

        /// <inheritdoc/>
       public async override Task ValidateUser(string userID, string plantID, string pwd)
        {
            // The password is hashed and escaped by HashAndUriEscapeUserPasword and sent in the
            // form body; user name and plant go in the query.
            Uri uriUpdate = GenerateURI(URIGenerator.QueryType.UserValidation, "", "");
            UriBuilder uriBuilder = new UriBuilder(uriUpdate);
            uriBuilder.Query = string.Format("UserName={0}&Plant={1}",
                Uri.EscapeDataString(userID), Uri.EscapeDataString(plantID));

            string strRes;
            try
            {
                strRes = await (new IntegrationManager()).LaunchURLForUpdate(uriBuilder.Uri, false, new FormUrlEncodedContent(new Dictionary<string, string> { { "Password", HashAndUriEscapeUserPasword(pwd) } }));
            }
            catch (Exception e)
            {
                NGLog.Logger("ValidateUser").Error(e, "Failed to send the user validation request");
                throw new UserValidationException(UserValidationException.FailureReason.RequestFailed, "HTTP request failed", e);
            }

            string code, message;
            try
            {
                // The first elements named code and message are taken from anywhere in the
                // response, the root included. If either is missing, First throws, which is
                // reported as RequestFailed.
                XElement root = XElement.Parse(strRes);
                code = root.DescendantsAndSelf("code").First().Value;
                message = root.DescendantsAndSelf("message").First().Value;
            }
            catch (Exception e)
            {
                NGLog.Logger("ValidateUser").Error("Exception while parsing user validation server response", e);
                throw new UserValidationException(UserValidationException.FailureReason.RequestFailed, "Exception while parsing user validation server response", e);
            }

            // Code "0" returns normally. "1" means bad credentials, "2" a plant the user is not
            // assigned to, and "3" a server error carrying the server's message. Any other code is
            // treated as a failed request.
            switch (code)
            {
                case "0":   // success
                    return;
                case "1":
                    throw new UserValidationException(UserValidationException.FailureReason.InvalidCredentials, "Invalid user credentials");
                case "2":
                    throw new UserValidationException(UserValidationException.FailureReason.InvalidPlant, "User is not assigned to the plant");
                case "3":
                    throw new UserValidationException(UserValidationException.FailureReason.InternalServerError, message);
                default:
                    throw new UserValidationException(UserValidationException.FailureReason.RequestFailed, "Unknown response code " + code);
            }
        }

        /// <summary>
        /// The push connection of this device, kept across calls so a re-registration replaces it.
        /// </summary>
        private static HubConnection cylinderStatusConnection;

        /// <summary>
        /// Impress backends push cylinder status changes; each push carries a JSON list of
        /// cylinder master records that is stored at once. A connection that is still up is kept,
        /// unless the network changed under it (isDisconnected). A failed connection is logged and
        /// retried on the next registration.
        /// </summary>
        public override async Task RegisterDeviceForCylinderStatusPush(bool isDisconnected = false)
        {
            // Only Impress backends push cylinder status; for any other backend this returns
            // without opening a connection.
            if (!ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                return;
            }

            // A live connection is reused unless isDisconnected forces a rebuild. Any other
            // existing connection is stopped before the field is replaced, so two connections
            // never stay open together.
            if (cylinderStatusConnection != null)
            {
                if (!isDisconnected && cylinderStatusConnection.State == ConnectionState.Connected)
                {
                    return;
                }
                cylinderStatusConnection.Stop();
            }

            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            cylinderStatusConnection = Communicator.Instance.OpenSession().SendSignalRRequest(new Dictionary<string, string>
            {
                { "did", ConfigurationManager.Instance.DeviceID },
                { "userId", user.userId },
                { "plantId", user.plantId }
            });
            IHubProxy cylinderStatusHub = cylinderStatusConnection.CreateHubProxy("CylinderStatusHub");
            // Each push is deserialized into a list of CylinderMaster records and stored with a
            // new DataAccessManager, with nothing in between.
            cylinderStatusHub.On<string>("CylinderStatusChanged", payload =>
                new DataAccessManager().ProcessCylinderStatus(JsonConvert.DeserializeObject<List<CylinderMaster>>(payload)));
            // A failed start is only logged. The field still holds the unstarted connection, so
            // the next call finds it not connected, stops it and builds a new one.
            try
            {
                await cylinderStatusConnection.Start();
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Failed to register the device for cylinder status push");
            }
        }

        /// <inheritdoc/>
        public override async Task<string> UpdateUserPassword(string newPwd)
        {
            // The stored password of the current user is sent as the old password, together with
            // the new one.
            UserDecriptor ud = ConfigurationManager.Instance.CurrentUser;
            return await Communicator.Instance.OpenSession().SendChangePasswordRequest(ud.userId, ud.userpwd, newPwd);
        }

        /// <inheritdoc/>
        public override async Task<bool> UploadUGC(string payload)
        {
            // Success here means only a non-empty response; the response content itself is not
            // checked.
            string response = await Communicator.Instance.OpenSession().SendSendUGCRequest(ConfigurationManager.Instance.CurrentUser.userId, ConfigurationManager.Instance.DeviceID, payload);
            return !string.IsNullOrEmpty(response);
        }

        /// <summary>
        /// Looks the barcodes up in the cylinder master of the backend. The answer is a
        /// CylinderLookupResponse; an empty answer leaves it unsynchronized.
        /// </summary>
        public override async Task<object> GetSerialMaterials(SerialMaterialRequest barcodes)
        {
            UserDecriptor user = ConfigurationManager.Instance.CurrentUser;
            string payload = new GetSerialMaterialManager().GenerateXMLData(barcodes);
            string response = await Communicator.Instance.OpenSession().SendCylinderLookupRequest(user.userId, user.plantId, payload);

            // The default result has IsSAPSynchronized false and an empty DT_CylinderResponse.
            // Callers therefore always get a non-null Response, even when the answer is empty.
            var result = new CylinderLookupResponse { IsSAPSynchronized = false, Response = new DT_CylinderResponse() };
            if (!string.IsNullOrEmpty(response))
            {
                using (TextReader reader = new StringReader(response))
                {
                    // A non-empty answer that is not valid DT_CylinderResponse XML makes
                    // XmlSerializer throw, so the flag below is never set.
                    result.Response = (DT_CylinderResponse)new XmlSerializer(typeof(DT_CylinderResponse)).Deserialize(reader);
                }
                result.IsSAPSynchronized = true;
            }
            return result;
        }

        /// <inheritdoc/>
        public async override Task<Dictionary<string, string>> GetDeviceSettings(string userID, string plantID)
        {
            // No settings are returned; callers get null.
            return null;
        }
    }
}
