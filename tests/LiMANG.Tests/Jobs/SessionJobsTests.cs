using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Draravo.LiMA_NG.Droid;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The session jobs, driven at the launcher from the home menu of a driver logged in on
    /// a new device.
    /// </summary>
    public sealed class SessionJobsTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        /// <summary>The app's text of the string resource (Resource.String's member named).</summary>
        private string Text(string name)
        {
            return XDocument.Load(Path.Combine(host.AppResources, "values", "strings.xml")).Root.Elements("string").Single(e => (string)e.Attribute("name") == name).Value;
        }

        /// <summary>Logs in and types the commands; returns what the launcher printed after each of them.</summary>
        private string[] AtHome(params string[] commands)
        {
            return AtHome(JobsHost.LogIn(), commands);
        }

        private string[] AtHome(string[] logIn, params string[] commands)
        {
            var screens = host.Launch(logIn.Concat(commands).ToArray());
            var home = screens[logIn.Length];
            Assert.Contains("== HomeActivity ==", home);
            return screens.Skip(logIn.Length + 1).ToArray();
        }

        // The log-off and log-out tiles lead back to login; cancelling login and leaving the app
        // closes the databases and the log.
        [Fact]
        public void LogOutReturnsToLoginAndExitClosesTheApp()
        {
            var screens = AtHome("tap Log off", "type passwordInput Cylinder#1", "tap buttonLogin", "tap Log out", "tap buttonCancel", "back");

            Assert.Contains("== LoginActivity ==", screens[0]);
            Assert.Contains("== HomeActivity ==", screens[2]);
            Assert.Contains("== LoginActivity ==", screens[3]);
            Assert.Contains("(the app has ended)", screens[5]);
            var log = File.ReadAllText(Directory.GetFiles(Path.Combine(host.AppFiles, "Logs")).Single());
            Assert.Contains("Main local database closed", log);
            Assert.EndsWith("App terminating - close log file", log.TrimEnd());
        }

        // A confirmation that differs shows the app's message; the new password is then the only
        // one the server stand-in takes. A user whose password must be changed and who goes back
        // from the change is told so at home, and its OK opens the change again.
        [Fact]
        public void ChangedPasswordIsTheOneTheServerTakes()
        {
            var screens = AtHome("tap Change password", "type txtCurrentpswd Cylinder#1", "type txtNewPassword Cylinder#22", "type txtCNewPassword Cylinder#23",
                "tap btnConfirmPage", "press OK", "type txtCNewPassword Cylinder#22", "tap btnConfirmPage",
                "tap Log out", "type passwordInput Cylinder#1", "tap buttonLogin", "press OK", "type passwordInput Cylinder#22", "tap buttonLogin",
                "tap Log out", "type usernameInput DRIVER2", "type plantidInput 2000", "type passwordInput Valve-2024", "tap buttonLogin", "press OK",
                "tap btnNavigatePasswordPage", "press OK");

            Assert.Contains(Text(nameof(Resource.String.PasswordMismatchErrorMsg)), screens[4]);
            Assert.Contains("== HomeActivity ==", screens[7]);
            Assert.Contains(Text(nameof(Resource.String.UpdatePasswordMsg)), screens[7]);
            Assert.Contains(Text(nameof(Resource.String.InvalidUserCredentials)), screens[10]);
            Assert.Contains("== HomeActivity ==", screens[13]);
            Assert.Contains("== HomeActivity ==", screens[20]);
            Assert.Contains(Text(nameof(Resource.String.ChangePassword)), screens[20]);
            Assert.Contains("== ChangePasswordActivity ==", screens[21]);
        }

        // The drawer's Reset App deletes the app's data but its log and ends the app, which then
        // starts as on a new device.
        [Fact]
        public void ResetAppDeletesTheDataAndTheAppStartsAnew()
        {
            var screens = AtHome("tap navigation_reset_app", "press Yes");

            Assert.Contains("(the app has ended)", screens[1]);
            Assert.Equal(new[] { "Logs" }, Directory.GetDirectories(host.AppFiles).Select(Path.GetFileName));
            Assert.Contains("== CountrySelectActivity ==", host.Launch()[0]);
        }

        // The sync tile downloads the registers into the local database; the drawer's Sync
        // synchronises as well, and, the server's data unchanged, brings none of their rows again.
        // Registers changed on the server after that come again at the next sync, on LIMA5 and on
        // NIPP, and each of their rows stands once; a renamed key leaves no row of the old one, a
        // reason (LIMA5) or product (NIPP) changed keeps its row id, and a change made in the
        // afternoon after a morning sync comes too.
        [Fact]
        public void SynchronizeFillsTheRegisters()
        {
            string data = null;
            using var lima = new JobsHost(copy => data = copy);
            var screens = lima.Launch(JobsHost.LogIn().Concat(new[] { "tap Synchronize", "tap navigation_menu_sync" }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();
            Assert.Contains(Text(nameof(Resource.String.sync_successful)), screens[0]);
            Assert.Contains("toast: " + Text(nameof(Resource.String.sync_successful)), screens[1]);

            // Every material of the server's register, with its descriptions in each language.
            var materials = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "registers", "Material.csv")).Skip(1).Where(l => l.Length > 0).Select(l => l.Split(',')[0]).ToArray();
            var database = new SQLite.SQLiteConnection(Path.Combine(lima.AppFiles, "DB", "ng_global.db"));
            Assert.All(materials, m => Assert.Equal(1, database.ExecuteScalar<int>("select count(*) from Material where id = ?", int.Parse(m))));
            Assert.Equal("Sauerstoff technisch 50L 200bar", database.ExecuteScalar<string>("select description from MaterialText where material_number = ? and language_code = ?", "100010", "DE"));
            Assert.True(database.ExecuteScalar<int>("select count(*) from PrinterLayout") > 1);
            var keys = new[] { ("Plant", "plant_code"), ("UserPlant", "user_id || '/' || plant_id"), ("NGUser", "user_name"), ("BarcodePrefix", "valid_barcode"),
                ("Vehicle", "vehicle_code"), ("StorageLocation", "location_type"), ("Price", "surcharge_code"), ("Cylinder", "gas_code_type") };
            void EachRowOnce() => Assert.All(keys, k => Assert.Equal(database.ExecuteScalar<int>($"select count(distinct {k.Item2}) from {k.Item1}"), database.ExecuteScalar<int>($"select count(*) from {k.Item1}")));
            EachRowOnce();
            var reasonId = database.ExecuteScalar<int>("select id from ReasonCode where reason_code = '02'");
            database.Dispose();

            // A plant, a barcode, a location, a vehicle and a surcharge added, the barcode prefix BR
            // renamed BX, a reason's and a product's text changed, a plant given to DRIVER2 and
            // DRIVER1's name changed, in a later second than the last sync's stamp.
            void Change(string folder)
            {
                Thread.Sleep(1000);
                var plants = Path.Combine(folder, "plants.json");
                File.WriteAllText(plants, File.ReadAllText(plants).TrimEnd().TrimEnd(']') + ",{ \"code\": \"3000\", \"name1\": \"Gas Plant Kiel\", \"configId\": 1, \"clusterId\": 1, \"languageId\": 1 }]");
                var users = Path.Combine(folder, "users.json");
                File.WriteAllText(users, File.ReadAllText(users).Replace("\"Becker\"", "\"Becker-Lange\"").Replace("[ \"2000\" ]", "[ \"2000\", \"1000\" ]"));
                var barcodes = Path.Combine(folder, "registers", "Barcode.csv");
                File.WriteAllText(barcodes, File.ReadAllText(barcodes).Replace("BR,C", "BX,C") + "ZZ,C\n");
                var reasons = Path.Combine(folder, "registers", "ReasonCode.csv");
                File.WriteAllText(reasons, File.ReadAllText(reasons).Replace("Cylinder damaged", "Cylinder dented"));
                var products = Path.Combine(folder, "registers", "Product.csv");
                File.WriteAllText(products, File.ReadAllText(products).Replace("Argon 4.6 50L,", "Argon 4.6 50L bottle,"));
                File.AppendAllText(Path.Combine(folder, "registers", "Stock.csv"), "Q,Quality inspection\n");
                File.AppendAllText(Path.Combine(folder, "registers", "VehicleCapacity.csv"), "3,HK-GS-303,80,1000,40,40,0\n");
                File.AppendAllText(Path.Combine(folder, "registers", "Surcharge.csv"), "3,ENV,0\n");
            }
            Change(data);
            // The last sync was yesterday at 09:00 (the app's 12-hour stamp, which reads as 21:00
            // too), the plant added at 15:00.
            var persisted = Path.Combine(lima.AppFiles, "Configuration", "LiMA-NG-PersistData.xml");
            var yesterday = DateTime.Today.AddDays(-1);
            File.WriteAllText(persisted, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(persisted), "<LastSyncTime>.*</LastSyncTime>", "<LastSyncTime>" + yesterday.ToString("yyyyMMdd") + " 09:00:01</LastSyncTime>"));
            File.SetLastWriteTime(Path.Combine(data, "plants.json"), yesterday.AddHours(15));
            Assert.Contains(Text(nameof(Resource.String.sync_successful)), lima.Launch("type passwordInput Cylinder#1", "tap buttonLogin", "tap Synchronize")[3]);
            database = new SQLite.SQLiteConnection(Path.Combine(lima.AppFiles, "DB", "ng_global.db"));
            Assert.Equal(new[] { "1000", "2000", "3000" }, database.QueryScalars<string>("select plant_code from Plant order by plant_code"));
            Assert.Equal(new[] { "DRIVER1/1000", "DRIVER1/2000", "DRIVER2/1000", "DRIVER2/2000", "DRIVER3/1000", "PLANTOP1/1000" }, database.QueryScalars<string>("select user_id || '/' || plant_id from UserPlant order by 1"));
            Assert.Equal("Becker-Lange", database.ExecuteScalar<string>("select group_concat(last_name) from NGUser"));
            Assert.Equal(0, database.ExecuteScalar<int>("select count(*) from BarcodePrefix where valid_barcode = 'BR'"));
            Assert.All(new[] { ("BarcodePrefix", "valid_barcode", "ZZ"), ("BarcodePrefix", "valid_barcode", "BX"), ("StorageLocation", "location_type", "Q"), ("Vehicle", "vehicle_code", "HK-GS-303"), ("Price", "surcharge_code", "ENV") },
                added => Assert.Equal(1, database.ExecuteScalar<int>($"select count(*) from {added.Item1} where {added.Item2} = ?", added.Item3)));
            Assert.Equal("Cylinder dented", database.ExecuteScalar<string>("select description from ReasonCodeText where reason_code_id = ?", reasonId));
            EachRowOnce();
            var layouts = database.ExecuteScalar<int>("select count(*) from PrinterLayout");
            database.Dispose();

            // A printer layout download that does not parse (a layout id that is no number) fails
            // the sync and keeps the stored layouts.
            var layoutFile = Path.Combine(data, "printerlayouts.xml");
            File.WriteAllText(layoutFile, File.ReadAllText(layoutFile).Replace("<Layout id=\"11\"", "<Layout id=\"11a\""));
            Assert.Contains(Text(nameof(Resource.String.sync_failed)), lima.Launch("type passwordInput Cylinder#1", "tap buttonLogin", "tap Synchronize")[3]);
            database = new SQLite.SQLiteConnection(Path.Combine(lima.AppFiles, "DB", "ng_global.db"));
            Assert.Equal(layouts, database.ExecuteScalar<int>("select count(*) from PrinterLayout"));
            database.Dispose();

            // NIPP (Intouch) stores the barcodes, gas codes and the user by readers of its own.
            using var nipp = new JobsHost(copy => data = copy);
            var logIn = JobsHost.LogIn();
            logIn[0] = "pick country_spinner 2";
            nipp.Launch(logIn.Append("tap Synchronize").ToArray());
            database = new SQLite.SQLiteConnection(Path.Combine(nipp.AppFiles, "DB", "ng_global.db"));
            var productId = database.ExecuteScalar<int>("select id from Product where product_code = '100030'");
            database.Dispose();
            Change(data);
            File.AppendAllText(Path.Combine(data, "registers", "Gascode.csv"), "HE,1,1,1,0\n");
            nipp.Launch("type passwordInput Cylinder#1", "tap buttonLogin", "tap Synchronize");
            Thread.Sleep(1000);
            File.SetLastWriteTime(Path.Combine(data, "registers", "Gascode.csv"), DateTime.Now);
            nipp.Launch("type passwordInput Cylinder#1", "tap buttonLogin", "tap Synchronize");
            database = new SQLite.SQLiteConnection(Path.Combine(nipp.AppFiles, "DB", "ng_global.db"));
            Assert.Equal("Becker-Lange", database.ExecuteScalar<string>("select group_concat(last_name) from NGUser"));
            Assert.Equal(6, database.ExecuteScalar<int>("select count(*) from BarcodePrefix"));
            Assert.Equal(0, database.ExecuteScalar<int>("select count(*) from BarcodePrefix where valid_barcode = 'BR'"));
            Assert.Equal(7, database.ExecuteScalar<int>("select count(*) from Cylinder"));
            Assert.Equal("Argon 4.6 50L bottle", database.ExecuteScalar<string>("select gas_code_description from Product where id = ?", productId));
            EachRowOnce();
            database.Dispose();
        }

        // The transaction list opens from its tile; print with nothing selected shows the app's
        // message, and back returns to the home menu, whose drawer opens the list as well.
        [Fact]
        public void ViewTransactionsOpensAndReturnsHome()
        {
            var screens = AtHome("tap View transactions", "tap BtnPrint", "press OK", "back", "tap navigation_transaction");

            Assert.Contains("== ViewTransactionsActivity ==", screens[0]);
            Assert.Contains(Text(nameof(Resource.String.imv_txt_select_a_transcation)), screens[1]);
            Assert.Contains("== HomeActivity ==", screens[3]);
            Assert.Contains("== ViewTransactionsActivity ==", screens[4]);
        }

        // With event capturing configured and the device at a position, the trips screen starts the
        // location service: the trip start event reaches the server with the position and the begin
        // odometer (over the LiMAv2 session, whose handshake brings the auto-logout time), and the
        // logout service, started when a screen pauses, records the login time.
        [Fact]
        public void LocationServiceSendsTheTripStartAndLogoutServiceRecordsTheLoginTime()
        {
            using var tracking = new JobsHost(data =>
            {
                var configuration = Path.Combine(data, "configuration.json");
                File.WriteAllText(configuration, File.ReadAllText(configuration).Replace("\"ParagonEventCapturing\": \"No\"", "\"ParagonEventCapturing\": \"Yes\""));
            });
            Directory.CreateDirectory(tracking.DeviceFolder);
            File.WriteAllText(Path.Combine(tracking.DeviceFolder, "device.properties"), "location=53.5461,9.9661\n");

            tracking.Launch(JobsHost.LogIn().Concat(new[] { "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 4711", "tap btnContinue", "pick listTrips 0",
                "tap btnContinue", "tap btnTripPreviewContinue", "press Yes", "tap btnVehicleSubmit", "type edtBarometer 12345", "type edtReconfirmOdometer 12345",
                "tap btnPageSubmit", "tap startDelivery", "screen" }).ToArray());

            var sent = File.ReadAllText(Directory.GetFiles(Path.Combine(tracking.StoreFolder, "events")).Single());
            Assert.Contains("\"Latitude\":53.5461,\"Longitude\":9.9661", sent);
            Assert.Contains("\"Type\":1", sent);
            Assert.Contains("\"Odometer\":12345", sent);
            var preferences = Path.Combine(tracking.DeviceFolder, "data", "data", "com.draravo.limang", "shared_prefs", "AutoLogout.xml");
            Assert.Contains("name=\"LoggedInTime\"", File.ReadAllText(preferences));
        }
    }
}
