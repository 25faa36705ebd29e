// Stand-in for the LiMA NG backend server: a small ASP.NET Core app on http://127.0.0.1:<port> that
// answers the endpoints 008's protocols and 002's server managers call (token, UserAuthenticate,
// SysInfoMediator, RegisterMediator/RegisterNipp, MaterialRegisterDownloadStreaming, GetDelivery,
// SendTransaction, ImageUpload, ...) from the files of its data folder, and keeps what the app
// uploads in its store folder.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace LiMANG.StubServer
{
    /// <summary>
    /// Starts the server. Settings come from the arguments (--port, --data, --store), else from the
    /// environment (LIMANG_SERVER_PORT, LIMANG_SERVER_DATA, LIMANG_SERVER_STORE), else the defaults:
    /// port 5080, the data folder beside the program, the store under the data folder.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            RunningServer server = Start(args, logRequests: true);
            Console.WriteLine("LiMA NG backend stand-in listening on " + server.BaseAddress);
            Console.WriteLine("Data folder:  " + server.Data.Folder);
            Console.WriteLine("Store folder: " + server.Store.Folder);
            server.App.WaitForShutdownAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Starts the server and returns it listening. Port 0 binds a free port; BaseAddress tells
        /// which.
        /// </summary>
        public static RunningServer Start(string[] args, bool logRequests = false)
        {
            string port = Setting(args, "--port", "LIMANG_SERVER_PORT", "5080");
            string dataFolder = Setting(args, "--data", "LIMANG_SERVER_DATA", Path.Combine(AppContext.BaseDirectory, "data"));
            string storeFolder = Setting(args, "--store", "LIMANG_SERVER_STORE", Path.Combine(dataFolder, "store"));

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            builder.WebHost.ConfigureKestrel(options => options.Limits.MaxRequestBodySize = null);
            builder.Services.Configure<FormOptions>(options =>
            {
                options.ValueLengthLimit = int.MaxValue;
                options.ValueCountLimit = int.MaxValue;
            });

            var app = builder.Build();
            var server = new RunningServer(app, new ServerData(dataFolder), new UploadStore(storeFolder));
            var endpoints = new Endpoints(server.Data, server.Store);
            app.Run(async context =>
            {
                await endpoints.Handle(context);
                if (logRequests)
                {
                    Console.WriteLine(string.Format("{0:HH:mm:ss} {1} {2} -> {3}", DateTime.Now, context.Request.Method, context.Request.Path, context.Response.StatusCode));
                }
            });
            app.StartAsync().GetAwaiter().GetResult();
            server.BaseAddress = app.Urls.First();
            return server;
        }

        private static string Setting(string[] args, string argumentName, string environmentName, string defaultValue)
        {
            int index = Array.IndexOf(args, argumentName);
            if (index >= 0 && index + 1 < args.Length)
            {
                return args[index + 1];
            }
            return Environment.GetEnvironmentVariable(environmentName) ?? defaultValue;
        }
    }

    /// <summary>
    /// A started server: its address, its data and its store.
    /// </summary>
    public sealed class RunningServer : IAsyncDisposable
    {
        public RunningServer(WebApplication app, ServerData data, UploadStore store)
        {
            App = app;
            Data = data;
            Store = store;
        }

        public WebApplication App { get; private set; }

        public ServerData Data { get; private set; }

        public UploadStore Store { get; private set; }

        /// <summary>
        /// For example "http://127.0.0.1:5080".
        /// </summary>
        public string BaseAddress { get; set; }

        public int Port
        {
            get { return new Uri(BaseAddress).Port; }
        }

        public async ValueTask DisposeAsync()
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }
    }

    /// <summary>
    /// The request parameters, from the query and the form body alike, with names matched without
    /// case (the app sends "userId", "UserId" and "UserID" for the same value).
    /// </summary>
    public sealed class RequestParameters
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static async Task<RequestParameters> Read(HttpRequest request)
        {
            var parameters = new RequestParameters();
            foreach (var pair in request.Query)
            {
                parameters.values[pair.Key] = pair.Value.ToString();
            }
            if (request.HasFormContentType)
            {
                var form = await request.ReadFormAsync();
                foreach (var pair in form)
                {
                    parameters.values[pair.Key] = pair.Value.ToString();
                }
            }
            return parameters;
        }

        /// <summary>
        /// The first of the given names that the request carries, else null.
        /// </summary>
        public string Get(params string[] names)
        {
            foreach (string name in names)
            {
                string value;
                if (values.TryGetValue(name, out value))
                {
                    return value;
                }
            }
            return null;
        }

        public bool Has(string name)
        {
            return values.ContainsKey(name);
        }
    }

    /// <summary>
    /// An answer: status, body and how the body is encoded.
    /// </summary>
    public sealed class Answer
    {
        public int Status = 200;
        public string Body = string.Empty;
        public string ContentType = "text/xml";
        public Encoding BodyEncoding = new UTF8Encoding(false);

        public static Answer Xml(XElement element)
        {
            return new Answer { Body = element.ToString(SaveOptions.DisableFormatting) };
        }

        public static Answer Text(string text, int status = 200)
        {
            return new Answer { Body = text, Status = status, ContentType = "text/plain" };
        }

        public static Answer Json(object value, int status = 200)
        {
            return new Answer { Body = JsonSerializer.Serialize(value), Status = status, ContentType = "application/json" };
        }
    }

    /// <summary>
    /// Routes a request by its endpoint name: the last part of the path without its page extension,
    /// whatever comes before it ("interface/api/SendTransaction", "SendTransaction.aspx" and
    /// "transaction.asp" reach the same handler). A GET of another name serves the file of that
    /// name from the data folder's files/ (the protocols' GetFileAsStream).
    /// </summary>
    public sealed class Endpoints
    {
        private readonly ServerData data;
        private readonly UploadStore store;
        private readonly Registers registers;
        private readonly Deliveries deliveries;
        private readonly Dictionary<string, Func<RequestParameters, Answer>> handlers;
        private readonly ConcurrentDictionary<string, SessionTokenEntry> tokens = new ConcurrentDictionary<string, SessionTokenEntry>();

        private sealed class SessionTokenEntry
        {
            public string UserName;
            public DateTime ExpiresUtc;
        }

        public Endpoints(ServerData data, UploadStore store)
        {
            this.data = data;
            this.store = store;
            registers = new Registers(data, store);
            deliveries = new Deliveries(data);
            handlers = new Dictionary<string, Func<RequestParameters, Answer>>(StringComparer.OrdinalIgnoreCase)
            {
                { "token", Token },
                { "UserAuthenticate", UserAuthenticate },
                { "SysInfoMediator", SysInfo },
                { "SysInfo", SysInfo },
                { "ChangePassword", ChangePassword },
                { "RegisterMediator", registers.RegisterMediator },
                { "Register", registers.RegisterNipp },
                { "RegisterNipp", registers.RegisterNipp },
                { "MaterialRegisterDownloadStreaming", registers.Streaming },
                { "PrinterLayoutMediator", request => registers.PrinterLayouts(request, false) },
                { "PrinterLayout", request => registers.PrinterLayouts(request, true) },
                { "Languages", registers.Languages },
                { "GetLanguages", registers.Languages },
                { "ConfigurableGases", registers.ConfigurableGases },
                { "UnDescription", registers.UnDescriptions },
                { "ProductMediatorNipp", registers.Products },
                { "ProductMediator", registers.Products },
                { "BatchNoRFC", registers.Batches },
                { "GetDeviceSettings", registers.DeviceSettings },
                { "Duplicates", deliveries.Duplicates },
                { "GetDelivery", deliveries.GetDelivery },
                { "RequestLoad", deliveries.Load },
                { "ServerResponse", deliveries.OnlineContainerCheck },
                { "GetCylinderLookup", deliveries.CylinderLookup },
                { "GetSerialMaterial", deliveries.SerialMaterial },
                { "RequestSerialMaterial", SerialMaterial },
                { "SendTransaction", Transaction },
                { "transaction", Transaction },
                { "SendDeliveryAudit", Transaction },
                { "ImageUpload", Image },
                { "SendTransactionLog", TransactionLog },
                { "RequestSendFile", LogFile },
                { "SendUGC", Ugc },
                { "UploadParagonEvents", ParagonEvents },
            };
        }

        public async Task Handle(HttpContext context)
        {
            Answer answer;
            try
            {
                answer = await Respond(context);
            }
            catch (Exception exception)
            {
                answer = Answer.Text("Server error: " + exception.Message, 500);
            }
            context.Response.StatusCode = answer.Status;
            context.Response.ContentType = answer.ContentType + "; charset=" + answer.BodyEncoding.WebName;
            await context.Response.Body.WriteAsync(answer.BodyEncoding.GetBytes(answer.Body));
        }

        private async Task<Answer> Respond(HttpContext context)
        {
            string[] segments = (context.Request.Path.Value ?? string.Empty).Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0)
            {
                return Answer.Text("LiMA NG backend stand-in", 200);
            }
            string last = segments[segments.Length - 1];
            string name = Path.GetFileNameWithoutExtension(last);
            // "api/ImageUpload/Upload" is the NIPP image upload.
            if (name.Equals("Upload", StringComparison.OrdinalIgnoreCase) && segments.Length > 1)
            {
                name = segments[segments.Length - 2];
            }

            Func<RequestParameters, Answer> handler;
            if (!handlers.TryGetValue(name, out handler))
            {
                string file = Path.Combine(data.Folder, "files", last);
                if (HttpMethods.IsGet(context.Request.Method) && File.Exists(file))
                {
                    return new Answer { Body = File.ReadAllText(file), ContentType = "application/octet-stream" };
                }
                return Answer.Text("Not found: " + context.Request.Path, 404);
            }

            // A session token, when one is sent, must be one this server issued and still valid; the
            // token endpoint itself goes by the password grant, whatever token comes with it.
            string authorization = context.Request.Headers["Authorization"].ToString();
            if (!name.Equals("token", StringComparison.OrdinalIgnoreCase) && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                SessionTokenEntry entry;
                if (!tokens.TryGetValue(authorization.Substring(7).Trim(), out entry) || entry.ExpiresUtc <= DateTime.UtcNow)
                {
                    return Answer.Text("Session token unknown or expired", 401);
                }
            }

            RequestParameters parameters = await RequestParameters.Read(context.Request);
            Answer answer = handler(parameters);
            // Classic ASP pages (.asp) answer in windows-1252, as the NIPP readers expect; so do the
            // XML answers the GenFive readers decode as 1252, but the register mediator's, which the
            // app converts from UTF-8.
            if (last.EndsWith(".asp", StringComparison.OrdinalIgnoreCase)
                || (answer.ContentType == "text/xml" && !name.Equals("RegisterMediator", StringComparison.OrdinalIgnoreCase)))
            {
                answer.BodyEncoding = Windows1252.Encoding;
            }
            return answer;
        }

        #region users and passwords

        /// <summary>
        /// OAuth password grant: a bearer token for a known user with the right password.
        /// </summary>
        private Answer Token(RequestParameters request)
        {
            if (request.Get("grant_type") != "password")
            {
                return Answer.Json(new Dictionary<string, string> { { "error", "unsupported_grant_type" } }, 400);
            }
            User user = data.FindUser(request.Get("username"));
            if (user == null || !PasswordMatches(request.Get("password"), store.CurrentPassword(user)))
            {
                return Answer.Json(new Dictionary<string, string>
                {
                    { "error", "invalid_grant" },
                    { "error_description", "The user name or password is incorrect." }
                }, 400);
            }

            Settings settings = data.Settings();
            DateTime issued = DateTime.UtcNow;
            DateTime expires = issued.AddSeconds(settings.tokenLifetimeSeconds);
            string token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
            tokens[token] = new SessionTokenEntry { UserName = user.userName, ExpiresUtc = expires };

            return Answer.Json(new Dictionary<string, object>
            {
                { "access_token", token },
                { "token_type", "bearer" },
                { "expires_in", settings.tokenLifetimeSeconds },
                { "userName", user.userName },
                { ".issued", issued.ToString("R") },
                { ".expires", expires.ToString("R") },
                { "passwordExpirationDays", PasswordDaysLeft(user, settings) },
                { "passwordExpirationThreshold", settings.passwordWarningDays },
                { "autoLogOffTime", settings.autoLogOffHours },
            });
        }

        private int PasswordDaysLeft(User user, Settings settings)
        {
            int age = (DateTime.Today - store.PasswordChanged(user).Date).Days;
            return Math.Max(0, settings.passwordValidityDays - age);
        }

        /// <summary>
        /// User and plant check with the hashed password: code 0 ok, 1 wrong credentials, 2 user not
        /// assigned to the plant.
        /// </summary>
        private Answer UserAuthenticate(RequestParameters request)
        {
            User user = data.FindUser(request.Get("UserName", "userId"));
            string plant = request.Get("Plant", "PlantId", "currentplant") ?? string.Empty;
            string code;
            string message;
            if (user == null || !PasswordMatches(request.Get("Password", "pwd"), store.CurrentPassword(user)))
            {
                code = "1";
                message = "Invalid user credentials";
            }
            else if (!user.IsAssignedTo(plant))
            {
                code = "2";
                message = string.Format("User {0} is not assigned to plant {1}", user.userName, plant);
            }
            else
            {
                code = "0";
                message = string.Format("User {0} authenticated for plant {1}", user.userName, plant);
            }

            var root = new XElement("UserAuthenticate", new XElement("code", code), new XElement("message", message));
            if (code == "0")
            {
                root.Add(UserElement("User", user));
            }
            return Answer.Xml(root);
        }

        /// <summary>
        /// System information for a user at a plant; with a password (plain or hashed) the User
        /// element tells whether the credentials are valid (and, when a plant is named, whether the
        /// user is assigned to it).
        /// </summary>
        private Answer SysInfo(RequestParameters request)
        {
            string userName = request.Get("userId", "UserName") ?? string.Empty;
            string plantCode = request.Get("currentplant", "CurrentPlant", "PlantId") ?? string.Empty;
            string password = request.Get("pwd", "Password");
            User user = data.FindUser(userName);
            Plant plant = data.Plants().FirstOrDefault(p => p.code == plantCode);

            var root = new XElement("SysInfo", new XAttribute("ServerTime", DateTime.Now.ToString("yyyyMMdd HH:mm:ss")));
            XElement userElement = user != null ? UserElement("User", user) : new XElement("User", new XAttribute("username", userName));
            userElement.Add(new XAttribute("plant", plantCode));
            if (password != null)
            {
                bool valid = user != null && (plantCode.Length == 0 || (plant != null && user.IsAssignedTo(plantCode))) && PasswordMatches(password, store.CurrentPassword(user));
                userElement.Add(new XAttribute("validation", valid ? "TRUE" : "FALSE"));
            }
            root.Add(userElement);
            if (plant != null)
            {
                root.Add(new XElement("Plant",
                    new XAttribute("code", plant.code), new XAttribute("name1", plant.name1),
                    new XAttribute("config_id", plant.configId), new XAttribute("cluster_id", plant.clusterId),
                    new XAttribute("language_id", plant.languageId)));
            }
            return Answer.Xml(root);
        }

        private static XElement UserElement(string name, User user)
        {
            return new XElement(name,
                new XAttribute("username", user.userName),
                new XAttribute("firstName", user.firstName),
                new XAttribute("lastName", user.lastName),
                new XAttribute("languageid", user.languageId),
                new XAttribute("menu_id", user.menuId),
                new XAttribute("auxillarymenu_id", user.auxillaryMenuId),
                new XAttribute("MustChangePassword", user.mustChangePassword ? "Y" : "N"));
        }

        /// <summary>
        /// "OK" when the old password is right and the new one is stored; "NOK" when the new one is
        /// the current or an earlier password.
        /// </summary>
        private Answer ChangePassword(RequestParameters request)
        {
            User user = data.FindUser(request.Get("userId"));
            string oldPassword = request.Get("oldpassword");
            string newPassword = request.Get("newpassword");
            if (user == null || !PasswordMatches(oldPassword, store.CurrentPassword(user)))
            {
                return Answer.Text("Old password is wrong", 403);
            }
            if (string.IsNullOrEmpty(newPassword))
            {
                return Answer.Text("New password is empty", 400);
            }
            if (store.PasswordHistory(user).Contains(newPassword))
            {
                return Answer.Text("NOK");
            }
            store.ChangePassword(user, newPassword);
            return Answer.Text("OK");
        }

        /// <summary>
        /// The app sends a password either as it is (the LiMA 1.x pages) or as
        /// "iterations:base64 salt:base64 PBKDF2 hash", possibly URL-escaped.
        /// </summary>
        public static bool PasswordMatches(string sent, string password)
        {
            if (sent == null || password == null)
            {
                return false;
            }
            string value = sent;
            for (int i = 0; i < 2 && value.Contains('%'); i++)
            {
                value = Uri.UnescapeDataString(value);
            }
            string[] parts = value.Split(':');
            int iterations;
            if (parts.Length == 3 && int.TryParse(parts[0], out iterations))
            {
                try
                {
                    byte[] salt = Convert.FromBase64String(parts[1]);
                    byte[] hash = Convert.FromBase64String(parts[2]);
                    byte[] expected = Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA1, hash.Length);
                    return CryptographicOperations.FixedTimeEquals(expected, hash);
                }
                catch (FormatException)
                {
                    return false;
                }
            }
            return sent == password || value == password;
        }

        #endregion

        #region uploads

        /// <summary>
        /// A transaction (any type; 4244 is the delivery audit): its XML must be well formed and its
        /// user known and assigned to the plant. Stored once per device, type and sequence number.
        /// </summary>
        private Answer Transaction(RequestParameters request)
        {
            string xml = request.Get("xml");
            string typeId = request.Get("typeid") ?? string.Empty;
            string userName = request.Get("userId") ?? string.Empty;
            string plant = request.Get("plantId", "currentplant") ?? string.Empty;
            User user = data.FindUser(userName);
            if (user == null || !user.IsAssignedTo(plant))
            {
                return Answer.Text(string.Format("User {0} may not send transactions for plant {1}", userName, plant), 403);
            }
            if (string.IsNullOrWhiteSpace(xml))
            {
                return Answer.Text("No transaction XML", 400);
            }
            try
            {
                XDocument.Parse(xml);
            }
            catch (System.Xml.XmlException exception)
            {
                return Answer.Text("Transaction XML is not well formed: " + exception.Message, 400);
            }

            string file = store.SaveTransaction(request.Get("did"), typeId, request.Get("seqnbr"), userName, plant, xml);
            return Answer.Xml(new XElement("TransactionResponse",
                new XAttribute("Status", "0000"), new XAttribute("TypeId", typeId),
                new XAttribute("SequenceNumber", request.Get("seqnbr") ?? string.Empty),
                new XAttribute("Message", "Stored as " + Path.GetFileName(file))));
        }

        /// <summary>
        /// A receipt or questionnaire image for a delivery, sent as base 64.
        /// </summary>
        private Answer Image(RequestParameters request)
        {
            string imageData = request.Get("ImageData");
            string deliveryNumber = request.Get("DeliveryNumber") ?? string.Empty;
            if (string.IsNullOrEmpty(imageData) || string.IsNullOrEmpty(deliveryNumber))
            {
                return Answer.Text("DeliveryNumber and ImageData are required", 400);
            }
            byte[] bytes;
            try
            {
                // Posted unescaped, a base-64 '+' arrives as a space.
                bytes = Convert.FromBase64String(imageData.Replace(' ', '+'));
            }
            catch (FormatException)
            {
                return Answer.Text("ImageData is not base 64", 400);
            }
            string file = store.SaveImage(request.Get("DeviceId", "did"), deliveryNumber, request.Get("MaterialNumber"), request.Get("DocArchiveTypeId", "TypeID"), bytes);
            return Answer.Text("OK " + Path.GetFileName(file));
        }

        private Answer TransactionLog(RequestParameters request)
        {
            string log = request.Get("TransactionLog");
            if (log == null)
            {
                return Answer.Text("No TransactionLog", 400);
            }
            string file = store.SaveText("logs", request.Get("Did", "did"), "transactionlog", request.Get("UserId") + Environment.NewLine + log, ".txt");
            return Answer.Text("OK " + Path.GetFileName(file));
        }

        /// <summary>
        /// Log files come one by one; a closing call (isReset=1) with no file ends the upload.
        /// </summary>
        private Answer LogFile(RequestParameters request)
        {
            string fileName = request.Get("fileName") ?? string.Empty;
            if (request.Get("isReset") == "1")
            {
                return Answer.Text("OK");
            }
            if (fileName.Length == 0)
            {
                return Answer.Text("No fileName", 400);
            }
            string file = store.SaveText("logs", request.Get("did"), Path.GetFileNameWithoutExtension(fileName), request.Get("fileData") ?? string.Empty, ".log");
            return Answer.Text("OK " + Path.GetFileName(file));
        }

        /// <summary>
        /// A serial material request (the cross dock's barcodes sent for their SAP materials) is
        /// kept as it came, named by its reference type, user and plant, then answered.
        /// </summary>
        private Answer SerialMaterial(RequestParameters request)
        {
            store.SaveText("serialmaterial", request.Get("did"), string.Join("-", request.Get("ReferenceType"), request.Get("userId"), request.Get("plantId")),
                request.Get("clientXML", "ClientXml") ?? string.Empty, ".xml");
            return deliveries.SerialMaterial(request);
        }

        private Answer Ugc(RequestParameters request)
        {
            string xml = request.Get("xml", "XML");
            if (string.IsNullOrWhiteSpace(xml))
            {
                return Answer.Text("No XML", 400);
            }
            string file = store.SaveText("ugc", request.Get("did"), request.Get("userId") ?? "ugc", xml, ".xml");
            return Answer.Text("OK " + Path.GetFileName(file));
        }

        private Answer ParagonEvents(RequestParameters request)
        {
            string events = request.Get("EventsParams");
            int count;
            try
            {
                count = JsonDocument.Parse(events ?? "null").RootElement.GetArrayLength();
            }
            catch (Exception)
            {
                return Answer.Text("EventsParams is not a JSON list", 400);
            }
            store.SaveText("events", request.Get("DeviceId"), request.Get("UserId") ?? "events", events, ".json");
            return Answer.Text(count.ToString());
        }

        #endregion
    }

    /// <summary>
    /// Windows code page 1252, from System.Text's code page provider.
    /// </summary>
    public static class Windows1252
    {
        public static readonly Encoding Encoding = Create();

        private static Encoding Create()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(1252);
        }
    }
}
