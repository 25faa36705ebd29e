using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Microsoft.AspNet.SignalR.Client;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net;
using System.IO;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Integration.Communication
{
	public sealed class LiMAv2Protocol : IProtocol
	{
		private class TokenResponseJson
		{
			public string access_token; // The actual token 
			public string token_type;	// Should be "bearer" or something like that
			public int expires_in;		// Lifetime in seconds
			public string userName;		
			public string issued;
			public string expires;		// Expiration time of the token
			public int passwordExpirationDays;//Password will Expire in N Days 
			public int passwordExpirationThreshold;//Alert user N days before password expiration
			public int autoLogOffTime;//N minutes before automatically logging off
		}

		/// <summary>
		/// The token received with the handshake. It is stored and reused, if another
		/// request is made.
		/// </summary>
		private SessionToken token = null;	

		/// <summary>
		/// The configuration to use with the handshake. Keep a copy around to reauthenticate automatically
		/// when the old token expires.
		/// </summary>
		private CommunicationConfigurationPack configurationPack = null;

		/// <summary>
		/// The HTTP client used for all communication. Should be reused, to minimize connection setup overhead
		/// </summary>
		private HttpClient httpClient = null;

		/// <summary>
		/// Http handler that is used to add session headers. Keep a reference to update the token
		/// when reauthenticating after token expiry
		/// </summary>
		private SessionTokenMessageHandler messageHandler = null;

		/// <summary>
		/// Get the HTTP client as configured. 
		/// </summary>
		/// <returns>The HTTP client</returns>
		private HttpClient GetHTTPClient()
		{
			// The client and handler are created once, on first use, and kept for all later
			// requests. The UseProxy setting is therefore read only at that moment. A later
			// Configure call does not rebuild them.
			if (httpClient == null) {
				HttpClientHandler httpClientHandler = new HttpClientHandler();
				// With UseProxy=1 a null Proxy is assigned, leaving proxy selection to the
				// platform default.
				if (configurationPack.GetAsInt ("UseProxy", 0) == 1) {
					httpClientHandler.UseProxy = true;
					httpClientHandler.Proxy = null;
				}
				messageHandler = new SessionTokenMessageHandler (httpClientHandler);
				httpClient = new HttpClient (messageHandler);
			}
			// Pushes the current token, which may be null, into the handler on every call so the
			// next send uses it.
			messageHandler.Token = token;
			return httpClient;
		}

		public String Version 
		{
			get { return "LiMAv2"; }
		}


		public void Configure (CommunicationConfigurationPack config)
		{
			configurationPack = config;
			// Drops the token so the next request performs a fresh handshake with the new
			// credentials.
			token = null;
		}


		public void Close()
		{
			token = null;
		}


		/// <summary>
		/// This method performs the "handshake" i.e. it gets the session token for authentication. 
		/// It is also used to get a new session token, when the old one expires.
		/// </summary>
		/// <returns>A task.</returns>
		public async Task Handshake()
		{
			// Configure must be called first. GetUriBuilder and GetHTTPClient also read
			// configurationPack and would fail on null.
			if (configurationPack == null) {
				throw new InvalidOperationException ("Unable to communicate without any configuration provided!");
			}

			UriBuilder myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/token";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (3) {
				{ "grant_type", "password" },
				{ "username", configurationPack.Get ("User", "") },
				{ "password", configurationPack.Get ("Password", "") }
			};

			var httpRequest = new HttpRequestMessage(HttpMethod.Post, myUriBuilder.Uri) { 
				Content = new FormUrlEncodedContent(requestBody) 
			};

			// The token endpoint is reached through the same handler. A stale token may still be
			// attached as a header, but the password grant in the body is what authenticates.
			var client = GetHTTPClient ();
			HttpResponseMessage httpResponse = null;
			try {
				httpResponse = await client.SendAsync (httpRequest);
			} catch (Exception e) {
				NGLog.Logger ().Error (e, "Token request failed!");
				throw new ProtocolException (ProtocolException.Reason.InternalError, "Failed to get the session token!");
			}


			if (httpResponse.IsSuccessStatusCode) {
				// sometimes, it seems LiMA sends back invalid JSON, with both .date and date tags. So we remove either one..
				var tokenJson = JsonConvert.DeserializeObject<TokenResponseJson> ((await httpResponse.Content.ReadAsStringAsync ()).Replace (".issued", "issued").Replace (".expires", "expires"));
				// The password-expiry and auto-logoff values are passed on before the token is
				// stored. If the body lacks these fields, they arrive as 0.
				Communicator.Instance.SetPasswordExpiration(tokenJson.passwordExpirationDays, tokenJson.passwordExpirationThreshold, tokenJson.autoLogOffTime);
				token = new SessionToken (tokenJson.access_token, tokenJson.expires);
			} else {
				throw new ProtocolException (ProtocolException.Reason.AuthenticationError, 
							String.Format ("Failed to get session token! Server response: status={0}, phrase={1}", httpResponse.StatusCode, httpResponse.ReasonPhrase));
			}
		}


		/// <summary>
		/// This sets up the URI builder with the plant URI, if available. 
		/// </summary>
		/// <exception cref="ProtocolException">Thrown in case of any error</exception>
		/// <returns>The builder.</returns>
		private UriBuilder GetUriBuilder()
		{
			var myUriBuilder = new UriBuilder ();

			// HTTPS is the default. Only an explicit UseHTTPS value other than 1 leaves the
			// builder's default scheme.
			if (configurationPack.GetAsInt ("UseHTTPS", 1) == 1) {
				myUriBuilder.Scheme = "https";
			}

			String host = configurationPack.Get ("Host", "");
			// A Port of -1, whether missing or set to that value, keeps the scheme's default port.
			Int32 port = configurationPack.GetAsInt ("Port", -1);
			if (String.IsNullOrEmpty(host)) {
				throw new ProtocolException (ProtocolException.Reason.ConfigurationError, "No host configured for communication!");
			}
			myUriBuilder.Host = host;

			if(port > -1) {
				myUriBuilder.Port = configurationPack.GetAsInt ("Port", -1);
			}

			// Path replaces anything set earlier. Callers append "/api/..." to it, so with the
			// default the path becomes "interface/api/...".
			myUriBuilder.Path = configurationPack.Get ("Path", "interface");
			return myUriBuilder;
		}


		/// <summary>
		/// Sends the request, performs handshake and returns the response
		/// </summary>
		/// <returns>The request.</returns>
		/// <param name="uri">URI.</param>
		/// <param name="requestBody">Request body.</param>
		/// <param name="usePost">If set to <c>true</c> use post.</param>
		private async Task<HttpResponseMessage> SendRequest(System.Uri uri, IDictionary<String, String> requestBody, Boolean usePost = true)
		{
			Int32 tries = 0;

			// Gets a token before the first request or after the stored one reports itself
			// expired, so the first attempt normally carries a Bearer header.
			if ((token == null) || token.IsExpired) {
				await Handshake ();
			}

			// At most two attempts. A 401 triggers a fresh handshake and a retry. A second 401
			// leaves the loop and ends in the InvalidOperationException below, not in a
			// ProtocolException.
			while (tries < 2) {

				// The request message is rebuilt on every pass because an HttpRequestMessage
				// cannot be sent twice.
				var httpRequest = new HttpRequestMessage (usePost ? HttpMethod.Post : HttpMethod.Get, uri);
				if (requestBody != null) {
					httpRequest.Content = new StringContent (FormUrlEncodedContent(requestBody), Encoding.UTF8, "application/x-www-form-urlencoded");
				}

				// Password-like fields are masked only in this log line. The body that is sent
				// still carries the real values.
				NGLog.Logger ().Debug (String.Format ("Try {0} Request -> {1} URL [{2}] Content: {3}", tries + 1, 
					(usePost ? "POST" : "GET"), uri.AbsoluteUri, (requestBody != null) ? FormUrlEncodedContent (MaskSecrets (requestBody)) : "none"));

				// Called inside the loop so the handler picks up the token that Handshake may have
				// just replaced.
				var httpClient = GetHTTPClient ();

                // "SetContentType" is a marker key. It adds an Accept header for XML on the shared
                // client, and this header is removed again after the call. The marker itself is
                // still sent as a form field. If SendAsync throws, the Clear below is skipped and
                // the header stays on the client.
                if ((requestBody != null) && requestBody.ContainsKey ("SetContentType")) {
					httpClient.DefaultRequestHeaders.Accept.Add (new MediaTypeWithQualityHeaderValue ("application/xml"));
				}
				HttpResponseMessage responseMessage = await httpClient.SendAsync (httpRequest, HttpCompletionOption.ResponseContentRead);
				// Reads the whole body into the log before the caller reads it again. This relies
				// on ResponseContentRead having buffered the content.
				NGLog.Logger ().Debug (String.Format ("Response -> Status code: {0} ReasonPhrase[{1}] conent: {2}", responseMessage.StatusCode, responseMessage.ReasonPhrase, await responseMessage.Content.ReadAsStringAsync ()));
				if ((requestBody != null) && requestBody.ContainsKey ("SetContentType")) {
					httpClient.DefaultRequestHeaders.Accept.Clear ();
				}
				if (!responseMessage.IsSuccessStatusCode) {
					// Only 401 is retried. Any other non-success status becomes an HTTPError
					// ProtocolException without a retry.
					if (responseMessage.StatusCode == HttpStatusCode.Unauthorized) {
						await Handshake ();
						++tries;
					} else {
						throw new ProtocolException (ProtocolException.Reason.HTTPError,
							String.Format ("Request failed! Server response: status={0}, phrase={1}", responseMessage.StatusCode, responseMessage.ReasonPhrase));
					}
				} else {
					return responseMessage;
				}
			}
			throw new InvalidOperationException ("Internal programm error");
		}

		/// <summary>
		/// Returns a copy of the request body with password values hidden, for logging.
		/// </summary>
		private static IDictionary<String, String> MaskSecrets(IDictionary<String, String> requestBody)
		{
			var masked = new Dictionary<String, String> (requestBody);
			// The keys are copied first because assigning through the indexer while enumerating
			// Keys would invalidate the enumerator.
			foreach (var key in new List<String> (masked.Keys)) {
				var lowerKey = key.ToLowerInvariant ();
				// Any key containing "password" in any case, or exactly "pwd", is masked, e.g.
				// "oldpassword", "Password" and "Pwd".
				if (lowerKey.Contains ("password") || lowerKey == "pwd") {
					masked [key] = "***";
				}
			}
			return masked;
		}

		private string FormUrlEncodedContent(IDictionary<String, String> requestBody)
		{
			// Access to the http headers seems to activate something in the HttpClient.GetContentLength 
			// which is asyncron; in our case here, we need it syncron. So instead we encode the key/value pairs ourselves
			// replicating the FormUrlEncodedContent functionallity
			string content = "";
			foreach (KeyValuePair<string, string> entry in requestBody) {
				if (!string.IsNullOrEmpty (content)) {
					content += "&";
				}
				content += EscapeDataString (entry.Key ?? "") + "=" + EscapeDataString (entry.Value ?? "");
			}
			return content;

		}
		/// <summary>
		/// Sends a request and returns the content as a string
		/// </summary>
		/// <returns>The request for string.</returns>
		/// <param name="uri">URI.</param>
		/// <param name="requestBody">Request body.</param>
		private async Task<String> SendRequestForString(System.Uri uri, IDictionary<String, String> requestBody)
		{
			// Send request and handshake, if wrong token present.
			var response = await SendRequest(uri, requestBody);

			// Return content as string
			var xml = await response.Content.ReadAsStringAsync ();

			return xml;
		}

		public async Task<String> SendUserAthenticateRequest(String userID, String plantID, String pwd)
		{
            var salt = System.Security.Cryptography.RandomNumberGenerator.GetBytes(16);
            // The password is sent as "10000:<base64 salt>:<base64 hash>". The first part is the
            // iteration count also passed to the hash call, and 32 is the length argument.
            var hashPassword = Uri.EscapeUriString(10000 + ":" + Convert.ToBase64String(salt) + ":" 
                + Cryptography.Instance.HashAndBase64Encode (pwd, salt, 10000, 32));
            var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/UserAuthenticate";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (4) {
				{ "Plant", plantID },
				{ "UserName", userID },
                { "Password", hashPassword },
				{ "Protocol", configurationPack.Get("Protocol", "")}
            };

			return await SendRequestForString(myUriBuilder.Uri, requestBody);
		}

		public async Task SendTransactionRequest (string DID, string trType, string userID, string plantID, string sequenceNbr, string payload)
		{
			var myUriBuilder = GetUriBuilder ();
			// Type "4244" goes to a separate delivery-audit endpoint. Every other type uses
			// SendTransaction.
			if (trType.Equals ("4244")) {
				myUriBuilder.Path += "/api/SendDeliveryAudit";
			} else {
				myUriBuilder.Path += "/api/SendTransaction";
			}

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (7) {
				{ "did", DID },
				{ "typeid", trType},
				{ "userId", userID },
				{ "plantId", plantID },
				{ "seqnbr", sequenceNbr},
				{ "xml", payload },
				{ "Protocol", configurationPack.Get("Protocol", "")},
				{"SetContentType", "1"}
			};

			await SendRequestForString (myUriBuilder.Uri, requestBody);
		}


		/// <summary>
		/// This method escapes the data string in 2000 character chunks
		/// </summary>
		/// <returns>The data string.</returns>
		/// <param name="payload">Payload.</param>
		private String EscapeDataString(String payload)
		{
			// Escapes the string in slices of 2000 characters and concatenates the results, so the
			// output matches escaping the whole string at once. A slice boundary can fall inside a
			// surrogate pair; Uri.EscapeDataString may reject a lone surrogate.
			var result = new StringBuilder ();
			var chunkSize = 2000;

			// Example: a length of 4500 gives c = 2, so slices 0..1999 and 2000..3999 are escaped
			// whole and the loop's last pass takes the 500-character tail. A length of exactly
			// 4000 ends with an empty tail, and an empty string produces a single empty pass.
			var c = payload.Length / chunkSize;
			for (int i = 0; i <= c; ++i) {
				if (i < c) {
					result.Append (Uri.EscapeDataString (payload.Substring (chunkSize * i, chunkSize)));
				} else {
					// Last one probably less than 2000 chars (might even be 0 chars)
					result.Append (Uri.EscapeDataString (payload.Substring (chunkSize * i)));
				}
			}
			return result.ToString ();
		}


		public async Task<String> SendMaterialRegisterDownloadStreamingRequest (String lastSync, string userID, string DID, RegiserStreamingRegisterType regType, string version)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/MaterialRegisterDownloadStreaming";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> () {
				{ "Register", RegisterStreamingRegisterType2RegisterName(regType) },
				{ "userId", userID },
				{ "Version", version },
				{ "PageSize", "1000" },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};
			// With no last-sync value the server is asked for the full register. Otherwise only
			// updates since that time are requested.
			if (String.IsNullOrEmpty (lastSync)) {
				requestBody.Add ("Command", "GetAll");
			} else {
				requestBody.Add ("Command", "Updates");
				requestBody.Add ("UpdateTime", lastSync);
			}

			return await SendRequestForString (myUriBuilder.Uri, requestBody);
		}


		private string RegisterStreamingRegisterType2RegisterName(RegiserStreamingRegisterType command)
		{
			switch (command) {
			case RegiserStreamingRegisterType.Materials:
				return "Material";
			case RegiserStreamingRegisterType.MaterialDescriptions:
				return "MaterialDescription";
			case RegiserStreamingRegisterType.HazardousMaterials:
				return "HazardousMaterial";
			case RegiserStreamingRegisterType.HazardousMaterialDescriptions:
				return "HazardousMaterialDescription";
			case RegiserStreamingRegisterType.DangerousMaterials:
				return "DangerousGoods";
			case RegiserStreamingRegisterType.DangerousMaterialDescriptions:
				return "DangerousGoodsDescription";
			case RegiserStreamingRegisterType.UOM:
				return "UOM";
			case RegiserStreamingRegisterType.MaterialBarcodes:
				return "MaterialBarcode";
			default:
				// Any enum value without a mapping fails here before a request is built.
				throw new InvalidOperationException ("Unrecognized command!");
			}
		}

		public async Task<String> SendSysInfoRequest (string plantID, string userID, string pwd, string DID)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/SysInfoMediator";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (4) {
				{ "CurrentPlant", plantID },
				{ "UserId", userID },
				{ "Pwd", pwd },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			var xml = await SendRequestForString (myUriBuilder.Uri, requestBody);

			return xml;
		}

		public async Task<String> SendRegisterNippRequest(RegisterRequestParamPackNIPP paramsPack)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/RegisterNipp";
			Dictionary<String, String> requestBody;

			if (paramsPack.PlantsOnly) {
				requestBody = new Dictionary<string, string> (5);
				requestBody.Add ("Plant", paramsPack.Plant);
				requestBody.Add ("CurrentPlant", paramsPack.CurrentPlant);
				requestBody.Add ("Version", paramsPack.Version);
				requestBody.Add ("Did", paramsPack.Did);
				requestBody.Add ("Protocol", configurationPack.Get ("Protocol", ""));
			} else {
				requestBody = new Dictionary<string, string> (19);
				requestBody.Add ("Hhc_User", paramsPack.HHCUser);
				requestBody.Add ("Plant", paramsPack.Plant);
				requestBody.Add ("CurrentPlant", paramsPack.CurrentPlant);
				requestBody.Add ("CurrentLanguage", paramsPack.CurrentLanguage);
				requestBody.Add ("CurrentConfig", paramsPack.CurrentConfig);
				requestBody.Add ("CurrentCluster", paramsPack.CurrentCluster);
				requestBody.Add ("Product", paramsPack.Product);
				requestBody.Add ("Gascode", paramsPack.Gascode);
				requestBody.Add ("Language", paramsPack.Language);
				requestBody.Add ("Message", paramsPack.Message);
				requestBody.Add ("Menu", paramsPack.Menu);
				requestBody.Add ("AuxMenu", paramsPack.AuxillaryMenu);
				requestBody.Add ("Configuration", paramsPack.Configuration);
				requestBody.Add ("ComplaintReason", paramsPack.ComplaintReason);
				requestBody.Add ("Barcode", paramsPack.Barcode);
				requestBody.Add ("CylinderStatus", paramsPack.CylinderStatus);
				requestBody.Add ("Version", paramsPack.Version);
				requestBody.Add ("Did", paramsPack.Did);
				requestBody.Add ("UserId", paramsPack.UserId);
				requestBody.Add ("Protocol", configurationPack.Get ("Protocol", ""));
			}

			var xml = await SendRequestForString(myUriBuilder.Uri, requestBody);

			return xml;
		}

		public async Task SendImageUploadRequest(string DID, string deliveryNr, string userID, string plantID, string payload, string materialNumber = "", string TypeID = "")
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/ImageUpload";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (6) {
				{ "DeviceId", DID },
				{ "userId", userID },
				{ "plantId", plantID },
				{ "DeliveryNumber", deliveryNr },
				{ "ImageData", payload },
				{ "MaterialNumber", materialNumber },
				{ "DocArchiveTypeId", TypeID },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			await SendRequestForString (myUriBuilder.Uri, requestBody);
		}

		public async Task SendTransactionLogRequest(string userID, string DID, string payload)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/SendTransactionLog";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (4) {
				{ "TransactionLog", payload },
				{ "UserId", userID },
				{ "Did", DID },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			await SendRequestForString (myUriBuilder.Uri, requestBody);
		}

		public async Task<String> SendPrinterLayoutRequest(string userID, string plantID, string DID, string version, bool isNIPP)
		{
			var myUriBuilder = GetUriBuilder ();

			// URL is different depending on NIPP or SAP
			myUriBuilder.Path += (isNIPP ? "/api/PrinterLayout" : "/api/PrinterLayoutMediator"); 


			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (5) {
				{ "CurrentPlant", plantID },
				{ "UserId", userID },
				{ "Did", DID },
				{ "Version", version },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			var xml = await SendRequestForString (myUriBuilder.Uri, requestBody);

			return xml;
		}

		public async Task<String> SendRegisterRequest(RegisterRequestParamPack paramsPack)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/RegisterMediator";

			String zeroDate = DateTime.Now.ToString ("yyyyMMdd HH:mm:ss");
			var requestBody = new Dictionary<string,string> (22) {
				{ "CurrentPlant", paramsPack.CurrentPlant},
				{ "Plant", zeroDate },
				{ "Language", zeroDate },
				{ "Message", zeroDate },
				{ "UserPlant", "" },
				{ "HHC_Users", "" },
				{ "Stock", paramsPack.Stock }, 
				{ "Configuration", paramsPack.Configuration },
				{ "Menu", paramsPack.Menu },
				{ "AuxillaryMenu", paramsPack.AuxillaryMenu },
				{ "Barcode", paramsPack.Barcode },
				{ "CurrentConfig", paramsPack.CurrentConfig },
				{ "ReasonCode", paramsPack.ReasonCode },
				{ "UserID", paramsPack.UserID },
				{ "DID", paramsPack.DID },
				{ "ConfigFormMetaData", paramsPack.ConfigFormMetaData },
				{ "VehicleCapacity", paramsPack.VehicleCapacity },
				{ "MemoPhrase", paramsPack.MemoPhrase },
				{ "MemoSubject", paramsPack.MemoSubject },
				{ "Surcharge", paramsPack.Surcharge },
				{ "SurchargeLabel", paramsPack.SurchargeLabel },
				{ "Version", paramsPack.Version },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			var xml = await SendRequestForString (myUriBuilder.Uri, requestBody);

			return xml;
		}

		public async Task<String> SendConfigurableGasesRequest (string userID, string plantID, string lastSync, string DID, string version)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/ConfigurableGases";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (6) {
				{ "version", version },
				{ "did", DID },
				{ "UserId", userID },
				{ "PlantId", plantID },
				{ "Lastsynctime", lastSync },
				{ "Protocol", configurationPack.Get("Protocol", "") }
			};

			var xml = await SendRequestForString (myUriBuilder.Uri, requestBody);

			return xml;
		}

		public async Task<String> SendOrderRequest (String userID, String plantID, String DID, bool downloadShipment, String number)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/GetDelivery";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (6) {
				{ "did", DID },
				{ "PlantId", plantID },
				{ "Protocol", configurationPack.Get("Protocol", "") },
				{ "Type", "Trip" },
				{ "TripNumber", number},
				{ "UserID", userID}
			};
			// "G" asks for the shipment and "S" for a simulation.
			requestBody.Add ("ViewType", (downloadShipment ? "G" : "S"));// G=Shipment S=Simulation 

			var xml = await SendRequestForString (myUriBuilder.Uri, requestBody);

			return xml;
		}

		public async Task<String> SendProductMediatorNippRequest(string userID, string plantID, string cluster, string lastSync, string DID)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/ProductMediatorNipp";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (6) {
				{ "Cluster", cluster },
				{ "Did", DID },
				{ "UserId", userID },
				{ "PlantId", plantID },
				{ "Lastsynctime", lastSync },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			var xml = await SendRequestForString (myUriBuilder.Uri, requestBody);

			return xml;
		}

		public async Task<String> SendGetSerialMaterialRequest(string userID, string plantID, string DID, string version, string payload)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/GetSerialMaterial";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (9) {
				{ "clientXML", payload },
				{ "version", version },
				{ "did", DID },
				{ "userId",userID },
				{ "plantId",plantID},
				{ "ReferenceType","X" },
				{ "localDate", DateTime.Now.ToString("yyyyMMdd") },
				{ "localTime", DateTime.Now.ToString("HHmmss") },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			var xml = await SendRequestForString (myUriBuilder.Uri, requestBody);

			return xml;
		}

		public async Task<String> SendCylinderLookupRequest(string userID, string plantID, string payload)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/GetCylinderLookup";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (7) {
				{ "ClientXml", payload },
				{ "UTCOffset", string.Empty },
				{ "UserId", userID },
				{ "PlantCode", plantID },
				{ "StorageLocation", string.Empty },
				{ "ScanType", string.Empty },
				{ "TransactionDateTime", string.Empty },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			var xml = await SendRequestForString (myUriBuilder.Uri, requestBody);
			return xml;
		}

		public async Task<String> SendBatchNoRFCRequest(string plantID, string region, string lastSync, string DID)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/BatchNoRFC";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (5) {
				{ "Did", DID },
				{ "Region", region },
				{ "PlantId", plantID },
				{ "Lastsynctime", lastSync },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			var xml = await SendRequestForString (myUriBuilder.Uri, requestBody);

			return xml;
		}

		public async Task<String> SendLanguagesRequest(string plantID, string userID)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/Languages";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (3) {
				{ "UserId", userID},
				{ "PlantId", plantID},
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			// Sends the dictionary above as the POST body.
			return await SendRequestForString (myUriBuilder.Uri, requestBody);
		}

		public async Task<String> SendChangePasswordRequest(string userID, string oldPwd, string newPwd)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/ChangePassword";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (4) {
				{ "userId", userID},
				{ "oldpassword", oldPwd },
				{ "newpassword", newPwd },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			return await SendRequestForString (myUriBuilder.Uri, requestBody);
		}

		public async Task<String> SendUnDescriptionRequest(string userID, string plantID, string lastSync, string DID)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/UnDescription";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (5) {
				{ "Did", DID },
				{ "UserId", userID },
				{ "PlantId", plantID},
				{ "Lastsynctime", lastSync },
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			var xml = await SendRequestForString (myUriBuilder.Uri, requestBody);

			return xml;
		}

		///////////Server Response Request i.e Online Container Check/////////
		public async Task<String> SendServerResponseRequest(ServerResponseRequestParamPack paramsPack)
		{
			UriBuilder myUriBuilder = GetUriBuilder ();
			Dictionary<String, String> requestBody = new Dictionary<string, string>();
			requestBody.Add("Did", paramsPack.DID);
			requestBody.Add("UserId", paramsPack.UserID);
			requestBody.Add("Currentplant", paramsPack.PlantID);
			requestBody.Add("Protocol", configurationPack.Get ("Protocol", ""));

			if (paramsPack is TripRequestParams) {
				myUriBuilder.Path += "/api/GetDelivery";

				TripRequestParams tripParamsPack = (paramsPack as TripRequestParams);
				requestBody.Add("Type", "Trip");
				requestBody.Add("tripNumber", tripParamsPack.TripNumber);
				requestBody.Add("tripDate", tripParamsPack.TripDate);
				requestBody.Add("viewtype", tripParamsPack.ViewType);
			}
			else if (paramsPack is OnlineContainerCheckParams) {
				myUriBuilder.Path += "/api/ServerResponse";
				OnlineContainerCheckParams onlineContainerCheckParams = (paramsPack as OnlineContainerCheckParams);
				requestBody.Add("Type", "CylinderCheckFutureCollect");
				requestBody.Add("barCode", onlineContainerCheckParams.Barcode);
				requestBody.Add("scanContext", onlineContainerCheckParams.ScanContext);
			    if (!string.IsNullOrEmpty(onlineContainerCheckParams.MaterialCode))
			    {
				    requestBody.Add("materialCode", onlineContainerCheckParams.MaterialCode);
			    }
			    // Stock type 2 always sends fillStatus "1". Stock type 0 forwards the caller's
			    // FillStatus. Any other type sends "0".
			    if (onlineContainerCheckParams.StockType == 2)
			    {
				    requestBody.Add("fillStatus", "1");
			    } else if (onlineContainerCheckParams.StockType == 0)
			    {
				    requestBody.Add("fillStatus", onlineContainerCheckParams.FillStatus);
			    }
			    else
			    {
				    requestBody.Add("fillStatus", "0");
			    }
			    requestBody.Add("OnlineCheckType", onlineContainerCheckParams.OnlineCheckType);
				requestBody.Add("TransactionDate", onlineContainerCheckParams.TransactionDate);
				requestBody.Add("TransactionTime", onlineContainerCheckParams.TransactionTime);
				requestBody.Add("UTCOffset", onlineContainerCheckParams.UTCOffset);
			}
			else {
				// Only TripRequestParams and OnlineContainerCheckParams are supported. Any other
				// pack is rejected before a request is sent.
				throw new ProtocolException (ProtocolException.Reason.InternalError, "Invalid parameters pack type given!");
			}

			return await SendRequestForString (myUriBuilder.Uri, requestBody);
		}

		public async Task<String> SendSendUGCRequest(string userID, string DID, string payload)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/SendUGC";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (4) {
				{ "Did", DID },
				{ "UserId", userID},
				{ "XML", payload },
				{ "Protocol" , configurationPack.Get("Protocol", "")}
			};

			return await SendRequestForString (myUriBuilder.Uri, requestBody);
		}

		/// <summary>
		/// Demo file access. This is for the demo application only, might not work well with
		/// cloud versions of the protocol etc.
		/// </summary>
		/// <returns>The file as a stream.</returns>
		/// <param name="fileNameRemote">File name remote.</param>
		public async Task<Stream> GetFileAsStream (string fileNameRemote)
		{
			var myUriBuilder = GetUriBuilder ();
			// The remote name is appended unescaped to the configured path and fetched with GET,
			// with no body.
			myUriBuilder.Path = myUriBuilder.Path + "/" + fileNameRemote;

			var response = await SendRequest (myUriBuilder.Uri, null, false);

			// Return content as stream
			var myStream = await response.Content.ReadAsStreamAsync ();

			return myStream;
		}

		///////////Trip download NIPP/of Contractor////////
		public async Task<String> SendTripDownloadRequestNipp(ServerResponseRequestParamPack paramsPack)
		{
			UriBuilder uriBuilder = GetUriBuilder ();
			uriBuilder.Path += "/api/GetDelivery";
			Dictionary<String, String> requestBody = new Dictionary<string, string> ();

			// For a pack that is not TripRequestParams the body stays empty but is still posted.
			// Here Protocol comes from the pack, not from the configuration.
			if (paramsPack is TripRequestParams) {
				TripRequestParams tripParamsPack = (paramsPack as TripRequestParams);
				requestBody.Add ("Type", "Trip");
				requestBody.Add ("tripDate", tripParamsPack.TripDate);
				requestBody.Add ("tripNumber", tripParamsPack.TripNumber);
				requestBody.Add ("viewtype", tripParamsPack.ViewType);
				requestBody.Add ("UserID", tripParamsPack.UserID);
				requestBody.Add ("Protocol", tripParamsPack.Protocol);
			}

			return await (await SendRequest (uriBuilder.Uri, requestBody, true)).Content.ReadAsStringAsync ();
		}

		/// <summary>
		/// Connect to the server using SignalR mechanism
		/// </summary>
		/// <returns>The signal R request.</returns>
		/// <param name="querystringData">Querystring data.</param>
		public HubConnection SendSignalRRequest (Dictionary<string,string> querystringData)
		{
			UriBuilder uriBuilder = GetUriBuilder ();

			// Only the scheme, host, port and base path from the configuration form the hub URL.
			// The query-string values are passed separately.
			HubConnection hub = new HubConnection (uriBuilder.Uri.OriginalString, querystringData);

			return hub;
		}

		/// <summary>
		/// Sends the paragon events.
		/// </summary>
		/// <returns>The paragon events.</returns>
		/// <param name="pargonEventList">Pargon event list.</param>
		/// <param name="userid">Userid.</param>
		public async Task<String> SendParagonEvents(List<ParagonEvent> pargonEventList, string userid, string deviceId)
		{
			UriBuilder uriBuilder = GetUriBuilder ();
			uriBuilder.Path += "/api/UploadParagonEvents";
			Dictionary<String, String> requestBody = new Dictionary<string, string> ();
			// The events list is sent as one JSON string inside a form field. No Protocol field is
			// added here.
			requestBody.Add("EventsParams", JsonConvert.SerializeObject (pargonEventList));
			requestBody.Add ("UserId", userid);
			requestBody.Add ("DeviceId", deviceId);
			return await SendRequestForString(uriBuilder.Uri, requestBody);
		}

		public async Task<String> SendGetDeviceSettingRequest(string userID, string plantID)
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/GetDeviceSettings.aspx";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (4) {
				{ "UserId", userID},
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			var xml = await SendRequestForString (myUriBuilder.Uri, requestBody);

			return xml;
		}

		/// <summary>
		/// Asks the server for the serial numbers that stand more than once in its cylinder
		/// register. The interface returns no content, so the answer is only awaited.
		/// </summary>
		public async Task SendDuplicatesRequest()
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/Duplicates";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (1) {
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			await SendRequestForString (myUriBuilder.Uri, requestBody);
		}

		/// <summary>
		/// Requests the product register of the LiMA backend (the NIPP variant is
		/// SendProductMediatorNippRequest). The interface returns no content, so the answer is only
		/// awaited.
		/// </summary>
		public async Task SendProductMediatorRequest()
		{
			var myUriBuilder = GetUriBuilder ();
			myUriBuilder.Path += "/api/ProductMediator";

			// Prepare the parameters required by the protocol
			var requestBody = new Dictionary<string,string> (1) {
				{ "Protocol", configurationPack.Get("Protocol", "")}
			};

			await SendRequestForString (myUriBuilder.Uri, requestBody);
		}
	}


	/// <summary>
	/// This HTTP message handler performs authentication using the session token. 
	/// </summary>
	class SessionTokenMessageHandler : DelegatingHandler
	{
		public SessionTokenMessageHandler (HttpMessageHandler httpMessageHandler) : base (httpMessageHandler)
		{
		}

		/// <summary>
		/// The session token to use, when authenticating a message.
		/// </summary>
		/// <value>The token.</value>
		public SessionToken Token { get; set;}

		/// <summary>
		/// Send the specified request. Authenticates, if a session token is present.
		/// </summary>
		/// <returns>The response.</returns>
		/// <param name="request">Request.</param>
		/// <param name="cancellationToken">Cancellation token.</param>
		protected override Task<HttpResponseMessage> SendAsync (HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
		{
			if (request == null) {
				throw new ArgumentException ("No request given");
			}

			// Without a token the request goes out unauthenticated, which is the case for the
			// first handshake.
			if (Token != null) {
				request.Headers.Authorization = new AuthenticationHeaderValue ("Bearer", Token.Token);
			}


			return base.SendAsync (request, cancellationToken);
		}
	}
}
