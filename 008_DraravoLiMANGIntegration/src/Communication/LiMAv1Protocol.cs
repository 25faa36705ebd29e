/*
 * Talks to the LiMA 1.x server by posting URL-encoded forms to named pages and returning the
 * response body as text. Configure must supply the pack first. GetUriBuilder reads host, port,
 * path and scheme from it on every call, and GetHTTPClient builds one HttpClient from it on first
 * use and reuses it until Close. Each Send method builds its field dictionary and passes it to
 * Post, which turns an unreachable server or a failure status into a ProtocolException. Callers
 * parse the answers, except in Handshake, which checks the User element itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;

namespace Draravo.LiMA_NG.Integration.Communication
{
    /// <summary>
    /// The LiMA 1.x backend: its pages (SendTransaction.aspx, RegisterMediator.aspx,
    /// SysInfoMediator.aspx, ...) take form posts carrying the device, user and plant in every
    /// request; there is no session token. The page names and fields are those the business layer
    /// uses for that backend.
    /// </summary>
    public partial class LiMAv1Protocol:  IProtocol
    {
        public String Version => "LiMAv1";

        /// <summary>
        /// Set only by Configure. Handshake checks it for null, but GetUriBuilder and GetHTTPClient
        /// use it without a check, so Configure has to run before any request.
        /// </summary>
        private CommunicationConfigurationPack configurationPack = null;

        /// <summary>
        /// Created lazily by GetHTTPClient and shared by all requests. Close drops the reference,
        /// so the next request builds a new client from the current proxy setting.
        /// </summary>
        private HttpClient httpClient = null;

        public void Configure(CommunicationConfigurationPack config)
        {
            configurationPack = config;
        }

        public void Close()
        {
            httpClient = null;
        }

        /// <summary>
        /// LiMA 1.x has no token: the handshake asks SysInfoMediator whether the configured user and
        /// password are valid.
        /// </summary>
        public async Task Handshake()
        {
            if (configurationPack == null)
            {
                throw new InvalidOperationException("Unable to communicate without any configuration provided!");
            }

            string response;
            try
            {
                response = await Post("SysInfoMediator.aspx", new Dictionary<string, string>
                {
                    { "userId", configurationPack.Get("User", "") },
                    // The configured password is the URL-encoded hash form; the page gets it decoded.
                    { "pwd", WebUtility.UrlDecode(configurationPack.Get("Password", "")) }
                });
            }
            catch (ProtocolException)
            {
                // Rethrown unchanged so that NoConnection, HTTPError and ConfigurationError from
                // Post and GetUriBuilder are not relabelled as InternalError by the general catch
                // below.
                throw;
            }
            catch (Exception e)
            {
                throw new ProtocolException(ProtocolException.Reason.InternalError, "Handshake failed: " + e.Message);
            }

            // The first User element anywhere in the answer, the root included, decides the
            // result. validation="true" or "TRUE" passes; a missing element, a missing attribute
            // or any other value raises AuthenticationError.
            var user = XElement.Parse(response).DescendantsAndSelf("User").FirstOrDefault();
            if (user == null || !"TRUE".Equals(user.Attribute("validation")?.Value, StringComparison.OrdinalIgnoreCase))
            {
                throw new ProtocolException(ProtocolException.Reason.AuthenticationError, "User " + configurationPack.Get("User", "") + " is not valid on the server");
            }
        }

        /// <summary>
        /// The configured server address with the given page appended to the configured path.
        /// </summary>
        private UriBuilder GetUriBuilder(string page)
        {
            var builder = new UriBuilder();
            // UseHTTPS defaults to 1, so https is used unless the key parses to a number other
            // than 1; in that case the builder keeps UriBuilder's default http scheme.
            if (configurationPack.GetAsInt("UseHTTPS", 1) == 1)
            {
                builder.Scheme = "https";
            }
            string host = configurationPack.Get("Host", "");
            if (String.IsNullOrEmpty(host))
            {
                throw new ProtocolException(ProtocolException.Reason.ConfigurationError, "No host configured for communication!");
            }
            builder.Host = host;
            // A missing or unparsable Port gives -1, which leaves the port unset, so the scheme's
            // default port (443 or 80) applies.
            int port = configurationPack.GetAsInt("Port", -1);
            if (port > -1)
            {
                builder.Port = port;
            }
            // Path and page are joined with a slash: Path "/app" and page "RegisterMediator.aspx"
            // give "/app/RegisterMediator.aspx". With no Path configured, the result is
            // "/RegisterMediator.aspx".
            builder.Path = configurationPack.Get("Path", "") + "/" + page;
            return builder;
        }

        private HttpClient GetHTTPClient()
        {
            // The proxy setting is read only when the client is built, so a change to UseProxy
            // takes effect only after Close.
            if (httpClient == null)
            {
                var handler = new HttpClientHandler();
                // With UseProxy=1 the handler is told to use a proxy but is given none, which
                // leaves it on the platform's default proxy; otherwise the handler keeps its own
                // defaults.
                if (configurationPack.GetAsInt("UseProxy", 0) == 1)
                {
                    handler.UseProxy = true;
                    handler.Proxy = null;
                }
                httpClient = new HttpClient(handler);
            }
            return httpClient;
        }

        /// <summary>
        /// Posts the fields to the page and returns the answer; a failure status becomes an
        /// HTTPError.
        /// </summary>
        private async Task<string> Post(string page, Dictionary<string, string> fields)
        {
            // The URI is built before the try, so a missing Host surfaces as ConfigurationError
            // rather than NoConnection.
            var uri = GetUriBuilder(page).Uri;
            HttpResponseMessage response;
            try
            {
                response = await GetHTTPClient().PostAsync(uri, new FormUrlEncodedContent(fields));
            }
            catch (HttpRequestException e)
            {
                // Only HttpRequestException is mapped to NoConnection; any other exception from
                // PostAsync reaches the caller unchanged.
                throw new ProtocolException(ProtocolException.Reason.NoConnection, "Cannot reach " + uri.Host + ": " + e.Message);
            }
            // The body is read only on success. On failure, the status code and reason phrase go
            // into the HTTPError message instead.
            if (!response.IsSuccessStatusCode)
            {
                throw new ProtocolException(ProtocolException.Reason.HTTPError,
                    String.Format("Request failed! Server response: status={0}, phrase={1}", response.StatusCode, response.ReasonPhrase));
            }
            return await response.Content.ReadAsStringAsync();
        }

        public async Task<Stream> GetFileAsStream(string fileNameRemote)
        {
            // Unlike Post, this is a GET with no try, so an unreachable server raises
            // HttpRequestException directly. The file name is appended to the configured Path in
            // the same way as a page.
            var response = await GetHTTPClient().GetAsync(GetUriBuilder(fileNameRemote).Uri);
            if (!response.IsSuccessStatusCode)
            {
                throw new ProtocolException(ProtocolException.Reason.HTTPError,
                    String.Format("Request failed! Server response: status={0}, phrase={1}", response.StatusCode, response.ReasonPhrase));
            }
            return await response.Content.ReadAsStreamAsync();
        }

        public async Task<string> SendUserAthenticateRequest(string userID, string plantID, string pwd)
        {
            // A new 16-byte random salt is drawn on every call, so the Password field differs on
            // each request even for the same password.
            var salt = System.Security.Cryptography.RandomNumberGenerator.GetBytes(16);
            // The Password field joins three parts with colons: the number 10000, the Base64 salt
            // (24 characters for 16 bytes) and the hash result. The same 10000 and the same salt
            // are also passed to the hash call.
            return await Post("UserAuthenticate.aspx", new Dictionary<string, string>
            {
                { "Plant", plantID },
                { "UserName", userID },
                { "Password", 10000 + ":" + Convert.ToBase64String(salt) + ":" + Cryptography.Instance.HashAndBase64Encode(pwd, salt, 10000, 32) }
            });
        }

        public async Task SendTransactionRequest(string DID, string trType, string userID, string plantID, string sequenceNbr, string payload)
        {
            // The post is awaited only so that its errors surface; the answer body is discarded.
            // didpwd is sent empty.
            await Post("SendTransaction.aspx", new Dictionary<string, string>
            {
                { "did", DID },
                { "typeid", trType },
                { "userId", userID },
                { "plantId", plantID },
                { "seqnbr", sequenceNbr },
                { "didpwd", "" },
                { "xml", payload }
            });
        }

        /// <summary>
        /// The server's names of the streamed registers.
        /// </summary>
        private static readonly Dictionary<RegiserStreamingRegisterType, string> RegisterNames = new Dictionary<RegiserStreamingRegisterType, string>
        {
            { RegiserStreamingRegisterType.Materials, "Material" },
            { RegiserStreamingRegisterType.MaterialDescriptions, "MaterialDescription" },
            { RegiserStreamingRegisterType.HazardousMaterials, "HazardousMaterial" },
            { RegiserStreamingRegisterType.HazardousMaterialDescriptions, "HazardousMaterialDescription" },
            { RegiserStreamingRegisterType.DangerousMaterials, "DangerousGoods" },
            { RegiserStreamingRegisterType.DangerousMaterialDescriptions, "DangerousGoodsDescription" },
            { RegiserStreamingRegisterType.UOM, "UOM" },
            { RegiserStreamingRegisterType.MaterialBarcodes, "MaterialBarcode" }
        };

        public async Task<string> SendMaterialRegisterDownloadStreamingRequest(string lastSync, string userID, string DID, RegiserStreamingRegisterType regType, string version)
        {
            // A regType missing from RegisterNames throws KeyNotFoundException while the fields
            // are built, before any request goes out. A null or empty lastSync asks for GetAll
            // with an empty UpdateTime; any other value asks for Updates since that time. PageSize
            // is fixed at 1000.
            var fields = new Dictionary<string, string>
            {
                { "Register", RegisterNames[regType] },
                { "userId", userID },
                { "did", DID },
                { "Version", version },
                { "PageSize", "1000" },
                { "Command", String.IsNullOrEmpty(lastSync) ? "GetAll" : "Updates" },
                { "UpdateTime", lastSync ?? "" }
            };
            return await Post("MaterialRegisterDownloadStreaming.aspx", fields);
        }

        public async Task<string> SendSysInfoRequest(string plantID, string userID, string pwd, string DID)
        {
            // Unlike Handshake, pwd is posted as given, without URL decoding, and the answer is
            // returned unparsed.
            return await Post("SysInfoMediator.aspx", new Dictionary<string, string>
            {
                { "did", DID },
                { "userId", userID },
                { "currentplant", plantID },
                { "pwd", pwd }
            });
        }

        public async Task<string> SendRegisterNippRequest(RegisterRequestParamPackNIPP paramsPack)
        {
            var fields = new Dictionary<string, string>
            {
                { "currentplant", paramsPack.CurrentPlant },
                { "Plant", paramsPack.Plant },
                { "version", paramsPack.Version },
                { "did", paramsPack.Did },
                { "didpwd", "" }
            };
            // With PlantsOnly set, only the five fields above are sent; otherwise the full
            // register set and userId are added.
            if (!paramsPack.PlantsOnly)
            {
                fields.Add("currentLanguage", paramsPack.CurrentLanguage);
                fields.Add("currentConfig", paramsPack.CurrentConfig);
                fields.Add("currentCluster", paramsPack.CurrentCluster);
                fields.Add("HHC_User", paramsPack.HHCUser);
                fields.Add("Language", paramsPack.Language);
                fields.Add("Message", paramsPack.Message);
                fields.Add("Stock", paramsPack.Stock);
                fields.Add("Configuration", paramsPack.Configuration);
                fields.Add("Product", paramsPack.Product);
                fields.Add("Gascode", paramsPack.Gascode);
                fields.Add("ComplaintReason", paramsPack.ComplaintReason);
                fields.Add("Barcode", paramsPack.Barcode);
                fields.Add("CylinderStatus", paramsPack.CylinderStatus);
                fields.Add("Menu", paramsPack.Menu);
                fields.Add("AuxillaryMenu", paramsPack.AuxillaryMenu);
                fields.Add("userId", paramsPack.UserId);
            }
            return await Post("RegisterNipp.aspx", fields);
        }

        public async Task SendImageUploadRequest(string DID, string deliveryNr, string userID, string plantID, string payload, string materialNumber = "", string TypeID = "")
        {
            // MaterialNumber and TypeID default to empty strings and are posted either way.
            await Post("ImageUpload.aspx", new Dictionary<string, string>
            {
                { "DeviceId", DID },
                { "DeliveryNumber", deliveryNr },
                { "userId", userID },
                { "plantId", plantID },
                { "ImageData", payload },
                { "MaterialNumber", materialNumber },
                { "TypeID", TypeID }
            });
        }

        public async Task SendTransactionLogRequest(string userID, string DID, string payload)
        {
            await Post("SendTransactionLog.aspx", new Dictionary<string, string>
            {
                { "TransactionLog", payload },
                { "UserId", userID },
                { "Did", DID }
            });
        }

        public async Task<string> SendPrinterLayoutRequest(string userID, string plantID, string DID, string version, bool isNIPP)
        {
            // isNIPP only picks the page. Both pages get the same fields, with layout and
            // layoutids left empty.
            return await Post(isNIPP ? "PrinterLayout.aspx" : "PrinterLayoutMediator.aspx", new Dictionary<string, string>
            {
                { "currentplant", plantID },
                { "layout", "" },
                { "layoutids", "" },
                { "version", version },
                { "did", DID },
                { "didpwd", "" },
                { "userId", userID }
            });
        }

        public async Task<string> SendRegisterRequest(RegisterRequestParamPack paramsPack)
        {
            // HHC_User and didpwd are sent empty here, while SendRegisterNippRequest passes
            // HHC_User from its pack.
            return await Post("RegisterMediator.aspx", new Dictionary<string, string>
            {
                { "currentplant", paramsPack.CurrentPlant },
                { "currentLanguage", paramsPack.CurrentLanguage },
                { "currentConfig", paramsPack.CurrentConfig },
                { "Plant", paramsPack.Plant },
                { "UserPlant", paramsPack.UserPlant },
                { "Language", paramsPack.Language },
                { "Message", paramsPack.Message },
                { "Stock", paramsPack.Stock },
                { "Configuration", paramsPack.Configuration },
                { "Menu", paramsPack.Menu },
                { "AuxillaryMenu", paramsPack.AuxillaryMenu },
                { "Barcode", paramsPack.Barcode },
                { "ReasonCode", paramsPack.ReasonCode },
                { "ConfigFormMetaData", paramsPack.ConfigFormMetaData },
                { "VehicleCapacity", paramsPack.VehicleCapacity },
                { "MemoPhrase", paramsPack.MemoPhrase },
                { "MemoSubject", paramsPack.MemoSubject },
                { "Surcharge", paramsPack.Surcharge },
                { "SurchargeLabel", paramsPack.SurchargeLabel },
                { "HHC_User", "" },
                { "version", paramsPack.Version },
                { "did", paramsPack.DID },
                { "didpwd", "" },
                { "userId", paramsPack.UserID }
            });
        }

        public async Task<string> SendConfigurableGasesRequest(string userID, string plantID, string lastSync, string DID, string version)
        {
            return await Post("ConfigurableGases.aspx", new Dictionary<string, string>
            {
                { "version", version },
                { "did", DID },
                { "UserId", userID },
                { "PlantId", plantID },
                { "Lastsynctime", lastSync }
            });
        }

        public async Task<string> SendOrderRequest(string userID, string plantID, string DID, bool downloadShipment, string number)
        {
            // This uses the same page as the trip branch of SendServerResponseRequest, but spells
            // the fields TripNumber and ViewType differently and sends no trip date.
            return await Post("GetDelivery.aspx", new Dictionary<string, string>
            {
                { "did", DID },
                { "userId", userID },
                { "PlantId", plantID },
                { "Type", "Trip" },
                { "TripNumber", number },
                // G: the shipment, S: the single delivery.
                { "ViewType", downloadShipment ? "G" : "S" }
            });
        }

        public async Task<string> SendProductMediatorNippRequest(string userID, string plantID, string cluster, string lastSync, string DID)
        {
            return await Post("ProductMediatorNipp.aspx", new Dictionary<string, string>
            {
                { "Cluster", cluster },
                { "Did", DID },
                { "UserId", userID },
                { "PlantId", plantID },
                { "Lastsynctime", lastSync }
            });
        }

        public async Task<string> SendGetSerialMaterialRequest(string userID, string plantID, string DID, string version, string payload)
        {
            // The web-service method path is appended to Path like the .aspx pages. localDate and
            // localTime come from the device clock in yyyyMMdd and HHmmss form, and ReferenceType
            // is fixed at X.
            return await Post("GetSerialMaterial.asmx/RequestSerialMaterial", new Dictionary<string, string>
            {
                { "clientXML", payload },
                { "version", version },
                { "did", DID },
                { "didpwd", "" },
                { "userId", userID },
                { "plantId", plantID },
                { "ReferenceType", "X" },
                { "localDate", DateTime.Now.ToString("yyyyMMdd") },
                { "localTime", DateTime.Now.ToString("HHmmss") }
            });
        }

        public async Task<string> SendCylinderLookupRequest(string userID, string plantID, string payload)
        {
            return await Post("GetCylinderLookup.aspx", new Dictionary<string, string>
            {
                { "ClientXml", payload },
                { "UserId", userID },
                { "PlantCode", plantID }
            });
        }

        public async Task<string> SendBatchNoRFCRequest(string plantID, string region, string lastSync, string DID)
        {
            return await Post("BatchNoRFC.aspx", new Dictionary<string, string>
            {
                { "Did", DID },
                { "Region", region },
                { "PlantId", plantID },
                { "Lastsynctime", lastSync }
            });
        }

        /// <summary>
        /// No fields are sent and the answer is ignored; only a failure reaches the caller.
        /// </summary>
        public async Task SendDuplicatesRequest()
        {
            await Post("Duplicates.aspx", new Dictionary<string, string>());
        }

        public async Task<string> SendLanguagesRequest(string plantID, string userID)
        {
            return await Post("languages.asmx/GetLanguages", new Dictionary<string, string>
            {
                { "UserId", userID },
                { "PlantId", plantID }
            });
        }

        public async Task SendProductMediatorRequest()
        {
            // Like SendDuplicatesRequest, this sends an empty form and discards the answer.
            await Post("ProductMediator.aspx", new Dictionary<string, string>());
        }

        public async Task<string> SendChangePasswordRequest(string userID, string oldPwd, string newPwd)
        {
            return await Post("ChangePassword.aspx", new Dictionary<string, string>
            {
                { "userId", userID },
                { "oldpassword", oldPwd },
                { "newpassword", newPwd }
            });
        }

        public async Task<string> SendUnDescriptionRequest(string userID, string plantID, string lastSync, string DID)
        {
            return await Post("UnDescription.aspx", new Dictionary<string, string>
            {
                { "Did", DID },
                { "UserId", userID },
                { "PlantId", plantID },
                { "Lastsynctime", lastSync }
            });
        }

        /// <summary>
        /// A trip download (GetDelivery.aspx) or an online container check (ServerResponse.aspx),
        /// after the parameters pack given.
        /// </summary>
        public async Task<string> SendServerResponseRequest(ServerResponseRequestParamPack paramsPack)
        {
            // These three fields go with either request. The pack's runtime type then picks the
            // page and the extra fields, and TripRequestParams is tested first.
            var fields = new Dictionary<string, string>
            {
                { "did", paramsPack.DID },
                { "userId", paramsPack.UserID },
                { "currentplant", paramsPack.PlantID }
            };
            if (paramsPack is TripRequestParams)
            {
                var trip = (TripRequestParams)paramsPack;
                fields.Add("Type", "Trip");
                fields.Add("tripNumber", trip.TripNumber);
                fields.Add("tripDate", trip.TripDate);
                fields.Add("viewtype", trip.ViewType);
                return await Post("GetDelivery.aspx", fields);
            }
            if (paramsPack is OnlineContainerCheckParams)
            {
                var check = (OnlineContainerCheckParams)paramsPack;
                fields.Add("Type", "CylinderCheckFutureCollect");
                fields.Add("barCode", check.Barcode);
                fields.Add("scanContext", check.ScanContext);
                fields.Add("materialCode", check.MaterialCode ?? "");
                // fillStatus follows StockType: 2 sends "1", 0 sends the pack's FillStatus, and
                // any other value sends "0". For example, StockType 1 with FillStatus "1" still
                // posts "0".
                fields.Add("fillStatus", check.StockType == 2 ? "1" : check.StockType == 0 ? check.FillStatus : "0");
                fields.Add("OnlineCheckType", check.OnlineCheckType);
                fields.Add("TransactionDate", check.TransactionDate);
                fields.Add("TransactionTime", check.TransactionTime);
                fields.Add("UTCOffset", check.UTCOffset);
                return await Post("ServerResponse.aspx", fields);
            }
            // Any other pack type fails here, before any request is made.
            throw new ProtocolException(ProtocolException.Reason.InternalError, "Invalid parameters pack type given!");
        }

        public async Task<string> SendSendUGCRequest(string userID, string DID, string payload)
        {
            return await Post("SendUGC.aspx", new Dictionary<string, string>
            {
                { "did", DID },
                { "didpwd", "" },
                { "userId", userID },
                { "xml", payload }
            });
        }

        public async Task<string> SendTripDownloadRequestNipp(ServerResponseRequestParamPack paramsPack)
        {
            // Only a TripRequestParams pack fills the fields, and no did is added. Any other pack,
            // null included, is posted to GetDelivery.aspx with an empty form.
            var fields = new Dictionary<string, string>();
            if (paramsPack is TripRequestParams)
            {
                var trip = (TripRequestParams)paramsPack;
                fields.Add("Type", "Trip");
                fields.Add("tripDate", trip.TripDate);
                fields.Add("tripNumber", trip.TripNumber);
                fields.Add("viewtype", trip.ViewType);
                fields.Add("userId", trip.UserID);
                fields.Add("currentplant", trip.PlantID);
            }
            return await Post("GetDelivery.aspx", fields);
        }

        public async Task<string> SendParagonEvents(List<ParagonEvent> pargonEventList, string userId, string deviceId)
        {
            // The whole event list is sent as one JSON string in EventsParams, using Newtonsoft's
            // default serializer settings.
            return await Post("UploadParagonEvents.aspx", new Dictionary<string, string>
            {
                { "EventsParams", JsonConvert.SerializeObject(pargonEventList) },
                { "UserId", userId },
                { "DeviceId", deviceId }
            });
        }

        /// <summary>
        /// The hub at the configured server address; the query values go with the connection.
        /// </summary>
        public HubConnection SendSignalRRequest(Dictionary<string, string> querystringData)
        {
            // An empty page gives the configured Path plus a trailing slash. The connection is
            // only constructed here; starting it is up to the caller.
            return new HubConnection(GetUriBuilder("").Uri.OriginalString, querystringData);
        }

        public async Task<string> SendGetDeviceSettingRequest(string userID, string plantID)
        {
            return await Post("GetDeviceSettings.aspx", new Dictionary<string, string>
            {
                { "UserId", userID },
                { "PlantId", plantID }
            });
        }
    }
}
