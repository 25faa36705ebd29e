/*
 * Implements the server operations for one backend type, selected by the string "LIMA5". Sync
 * uploads pending transactions, downloads language data and reloads the language configuration,
 * and runs the register download. It then runs the master-data downloads (materials, descriptions,
 * hazardous and dangerous goods, units of measure, barcodes) and the printer layouts, and finally
 * stamps and saves the sync time. Each download helper builds a URI for its query type and the
 * last sync time, fetches the text through IntegrationManager and passes it to a matching Process
 * method. User validation, password change and UGC upload post form-encoded fields built from the
 * current user and device ID in ConfigurationManager.
 */
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Integration;
using System;
using HttpClient = System.Net.Http.HttpClient;

using SyncResult = Draravo.LiMA_NG.Business.Others.SyncResult;
using TransactionsUploadResult = Draravo.LiMA_NG.Business.Others.TransactionsUploadResult;
using System.Linq;
using System.Xml.Linq;
using Draravo.LiMA_NG.Model;
using System.Threading.Tasks;
using System.Net.Http;
using System.Collections.Generic;
using Draravo.LiMA_NG.Business.Process;
namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// This class contains server methods for New gen five backend
    /// </summary>
    public class ServerManagerGenFive : ServerManagerBase
    {
        public ServerManagerGenFive()
        {
        }

        /// <inheritdoc/>
        public override bool Equals(Object obj)
        {
            // Only a string is compared as a backend name, case-insensitively through ToUpper, so
            // "lima5" and "Lima5" both match "LIMA5". Any other object falls back to the base
            // equality.
            if (obj is String)
                return (obj as String).ToUpper().Equals("LIMA5");
            else
                return base.Equals(obj);
        }
        /// <inheritdoc/>
        public override async Task<Others.SyncResult> Sync(bool bFlag)
        {
            CoreBusinessProcessGenFive businessProcess = new CoreBusinessProcessGenFive();
            RegisterManagerGenFive registerManagerGenFive = new RegisterManagerGenFive();
            IntegrationManager im = new IntegrationManager();
            Others.SyncResult sr = new Others.SyncResult();

            //UPLOAD TRANSACTIONS (IF ANY THERE)
            Others.TransactionsUploadResult upr = await UploadTransactions();
            sr.RegisterTransactionUploadResult(upr);
            // The upload result is recorded in the sync result first and then acted on, so a
            // failure in the follow-up processing still leaves it registered.
            await ProcessTransactionUploadResult(upr);

            string languageCode = await businessProcess.ProcessLanguageData();
            // The languages just stored are loaded into the configuration, where the user's language is looked up.
            await ConfigurationManager.Instance.ReloadLanguageConfiguration();

            // The steps from here on run strictly one after another, each awaited before the next
            // starts.
            await registerManagerGenFive.processRegisterMediator(bFlag);
            // SyncJson reads LastSyncTime, which is overwritten only further down, after every
            // download. Each master-data request therefore asks for changes since the previous
            // sync, not the current one.
            await SyncJson();
            await registerManagerGenFive.processPrinterLayoutMediator(bFlag);
            RegisterManagerGenFive.ProcessTransportUnit();

            // Any exception in the steps above skips this stamp, so LastSyncTime keeps its old
            // value and the next sync asks for the same range again.
            DateTime sNow = DateTime.Now;
            // The invariant culture keeps the stamp as a four-digit year, month and day followed
            // by a 24-hour time, whatever the device locale is.
            ConfigurationManager.Instance.LastSyncTime = sNow.ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

            // save dates that matters to configManager
            await ConfigurationManager.Instance.Serialize();

            return sr;
        }
        /// <summary>
        /// Like the other download helpers, this passes the last sync time into the generated URI
        /// and hands the raw response text to its Process method.
        /// </summary>
        private async Task UpsertUOM(string lastUpdateTime)
        {
            Uri uriUpdate = GenerateURI(URIGenerator.QueryType.UOMGetAll, lastUpdateTime);
            string strres = await new IntegrationManager().LaunchURLForUpdate(uriUpdate);
            ProcessUOM(strres);
        }  
        private async Task GetAllDangerousGoods(string lastUpdateTime)
        {
            Uri urisUri = GenerateURI(URIGenerator.QueryType.DangerousGoodsGetAll, lastUpdateTime);
            string strres = await new IntegrationManager().LaunchURLForUpdate(urisUri);
            await ProcessDangerousMaterials(strres);
        }
        private async Task GetAlDangerousGoodsDesc(string lastUpdateTime)
        {
            Uri urisUri = GenerateURI(URIGenerator.QueryType.DangerousGoodsDescGetAll, lastUpdateTime);
            string strres = await new IntegrationManager().LaunchURLForUpdate(urisUri);
            ProcessDangerousMaterialDescriptions(strres);
        }
        private async Task GetAllHazardousMaterial(string lastUpdateTime)
        {
            Uri urisUri = GenerateURI(URIGenerator.QueryType.HazardousMaterialGetAll, lastUpdateTime);
            string strres = await new IntegrationManager().LaunchURLForUpdate(urisUri);
            await ProcessHazardousMaterials(strres);
        }
        private async Task GetAllHazardousMaterialDesc(string lastUpdateTime)
        {
            Uri uri = GenerateURI(URIGenerator.QueryType.HazardousMaterialDescGetAll, lastUpdateTime);
            string strres = await new IntegrationManager().LaunchURLForUpdate(uri);
            ProcessHazardousMaterialDescriptions(strres);
        }
        private async Task UpsertMaterialBarcode(string lastUpdateTime)
        {
            Uri uriUpdate = GenerateURI(URIGenerator.QueryType.MaterialBarcodeGetAll, lastUpdateTime);
            string strres = await new IntegrationManager().LaunchURLForUpdate(uriUpdate);
            await ProcessMaterialBarcodes(strres);
        }
        /// <summary>
        /// This helper and GetAllMaterial log one line before requesting, which marks the start of
        /// the two material downloads in the log.
        /// </summary>
        private async Task GetAllMaterialDesc(string lastUpdateTime)
        {
            Common.NGLog.Logger().Information("Download material descriptions");
            Uri uriUpdate = GenerateURI(URIGenerator.QueryType.MaterialDescGetAll, lastUpdateTime);
            string strres = await new IntegrationManager().LaunchURLForUpdate(uriUpdate);
            ProcessMaterialDesc(strres);
        }
        private async Task GetAllMaterial(string lastUpdateTime)
        {
            Common.NGLog.Logger().Information("Download materials");
            Uri uriUpdate = GenerateURI(URIGenerator.QueryType.MaterialGetAll, lastUpdateTime);
            string strres = await new IntegrationManager().LaunchURLForUpdate(uriUpdate);
            await ProcessMaterials(strres);
        }
        /// <summary>
        /// The memos are sent one trip at a time, in the order GetTripList returns them. An
        /// exception on one trip stops the loop, so later trips are not sent, and the exception is
        /// passed on to the caller.
        /// </summary>
        public async Task UploadMemoTransaction(bool deleteTranscation)
        {
            try
            {
                TripDeliveryProcess tdp = new TripDeliveryProcess();
                var tripsforupload = tdp.GetTripList();
                foreach (Trip trip in tripsforupload)
                {
                    Memo mm = new Memo();
                    await mm.SendTripMemo(trip.id, deleteTranscation);
                }
            }
            catch (Exception e)
            {

                throw e;
            }
        }
        /// <inheritdoc/>
        public async override Task<string> UpdateUserPassword(string newPwd)
        {
            // The old password sent is the one stored for the current user, so that value has to
            // match the server's.
            UserDecriptor ud = ConfigurationManager.Instance.CurrentUser;
            
            Uri uriUpdate = GenerateURI(URIGenerator.QueryType.PasswordChange);
            UriBuilder uriBuilder = new UriBuilder(uriUpdate);

            // The user ID goes into the query string, escaped, while both passwords go in the form
            // body rather than the URL.
            uriBuilder.Query = string.Format("userId={0}", Uri.EscapeDataString(ud.userId));

            // The raw response text is returned without interpretation; the caller decides what
            // counts as success.
            return await (new IntegrationManager()).LaunchURLForUpdate(uriBuilder.Uri, false,
                new FormUrlEncodedContent(new Dictionary<string, string> { { "oldpassword", ud.userpwd }, { "newpassword", newPwd } })); 
        }

        /// <inheritdoc/>
        public async override Task ValidateUser(string userID, string plantID, string pwd)
        {
            // Device ID, user ID and plant are sent in the query; the password is sent only in the
            // form body.
            Uri uriUpdate = GenerateURI(URIGenerator.QueryType.SysInfo);
            UriBuilder uriBuilder = new UriBuilder(uriUpdate);
            uriBuilder.Query = string.Format("did={0}&userId={1}&currentplant={2}", 
                Uri.EscapeDataString(ConfigurationManager.Instance.DeviceID), Uri.EscapeDataString(userID), Uri.EscapeDataString(plantID));

            string strRes;
            try
            {
                // Any failure of the request itself is reported as RequestFailed, kept separate
                // from the parsing step below.
                strRes = await (new IntegrationManager()).LaunchURLForUpdate(uriBuilder.Uri, false, new FormUrlEncodedContent(new Dictionary<string, string> { { "pwd", pwd } }));
            }
            catch (Exception e)
            {
                NGLog.Logger("ValidateUser").Error(e, "Exception while sending user validation request");
                throw new UserValidationException(UserValidationException.FailureReason.RequestFailed, "HTTP request failed", e);
            }
            
            // The first User element must carry a validation attribute equal to "true", in any
            // case. The InvalidCredentials exception thrown inside this try is caught by the catch
            // below and rethrown with the parsing message. A missing User element, a missing
            // attribute or malformed XML also ends as InvalidCredentials, not RequestFailed.
            try
            {
                IEnumerable<XElement> users = from adc in XElement.Parse(strRes).Descendants("User")
                                              select adc;
                var result = users.FirstOrDefault().Attribute("validation").Value;
                if (result.ToString().ToUpper() != "TRUE")
                    throw new UserValidationException(UserValidationException.FailureReason.InvalidCredentials, "Invalid user credentials");
            }
            catch (Exception e)
            {
                NGLog.Logger("ValidateUser").Error(e, "Exception while parsing user validation server response");
                throw new UserValidationException(UserValidationException.FailureReason.InvalidCredentials, "Exception while parsing user validation server response", e);
            }
        }

        /// <summary>
        /// The eight downloads run in sequence with the same timestamp, materials before their
        /// descriptions and barcodes last. If one fails, the rest are not attempted.
        /// </summary>
        private async Task SyncJson()
        {
            string LastSyncDateTime = ConfigurationManager.Instance.LastSyncTime;

            await GetAllMaterial(LastSyncDateTime);
            await GetAllMaterialDesc(LastSyncDateTime);
            await GetAllHazardousMaterial(LastSyncDateTime);
            await GetAllHazardousMaterialDesc(LastSyncDateTime);
            await GetAllDangerousGoods(LastSyncDateTime);
            await GetAlDangerousGoodsDesc(LastSyncDateTime);
            await UpsertUOM(LastSyncDateTime);
            await UpsertMaterialBarcode(LastSyncDateTime);
        }

        /// <inheritdoc/>
        public async override Task<object> GetSerialMaterials(SerialMaterialRequest barcodes)
        {
            // The whole lookup is delegated to GetSerialMaterialManager, and its result is
            // returned as it is.
            var result = await new GetSerialMaterialManager().InitiateSerialMaterialSAPSync(barcodes);
            return result; // sending as string
        }
        /// <inheritdoc/>
        public async override Task<bool> UploadUGC(string payload)
        {
            // The upload counts as successful only when the HTTP status is a success and the body
            // is non-empty. A success status with an empty body returns false.
            HttpContent httpcontent = GenerateXmlPostDataForUGC(payload);
            string UploadUGCURL = makeSendUGCURL();
            IntegrationManager im = new IntegrationManager();
            HttpResponseMessage response = await im.PostUrl(UploadUGCURL, httpcontent);
            var data = await response.Content.ReadAsStringAsync();
            return !string.IsNullOrEmpty(data) && response.IsSuccessStatusCode;
        }
        /// <summary>
        /// The form carries the device ID, the user's password as didpwd, the user ID, the plant
        /// and the UGC XML in the xml field.
        /// </summary>
        protected HttpContent GenerateXmlPostDataForUGC(string ugcXML)
        {
            UserDecriptor ud = ConfigurationManager.Instance.CurrentUser;
            var postData = new[] {
                new KeyValuePair<string, string>("did", ConfigurationManager.Instance.DeviceID),
                new KeyValuePair<string, string>("didpwd", ud.userpwd),
                new KeyValuePair<string, string>("userId", ud.userId),
                new KeyValuePair<string, string>("currentplant", ud.plantId),
                new KeyValuePair<string, string>("xml", ugcXML),
            };
            return new FormUrlEncodedContent(postData);
        }
       
        /// <summary>
        /// The URL is built from the configured backend entry. The scheme switches to https only
        /// when usehttps is exactly "1"; otherwise the UriBuilder default of http stays. The port
        /// string must convert to an integer, or Convert.ToInt32 throws. For example, path "/api"
        /// gives the path "/api/SendUGC.aspx" on the configured host and port.
        /// </summary>
        public string makeSendUGCURL()
        {
            try
            {
                Model.system system = ConfigurationManager.Instance.ConfiguredBackend;
                UriBuilder urib = new UriBuilder();
                if (system.usehttps == "1")
                {
                    urib.Scheme = "https";
                }
                urib.Host = system.host;
                urib.Port = Convert.ToInt32(system.port);
                urib.Path = system.path + "/SendUGC.aspx";
                return urib.Uri.ToString();
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Cylinder status pushes come from Impress backends only; a LiMA backend has none to
        /// register for.
        /// </summary>
        public override Task RegisterDeviceForCylinderStatusPush(bool isDisconnected = false)
        {
            // Nothing is registered; callers get a completed task back at once.
            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public async override Task<Dictionary<string, string>> GetDeviceSettings(string userID, string plantID)
        {
            // No settings are returned; callers get null.
            return null;
        }
    }
}
