using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The paperless delivery job, driven at the launcher from the home menu's Paperless
    /// delivery tile of a driver logged in on a new device.
    /// </summary>
    public sealed class PaperlessDeliveryTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // Back on the paperless delivery's trip number leaves the job and returns to the home menu.
        [Fact]
        public void BackOnThePaperlessTripNumberReturnsHome()
        {
            var login = JobsHost.LogIn("DRIVER3", "Signpad#3");
            var screens = host.Launch(login.Concat(new[] { "tap Paperless delivery", "back" }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("== EnterTripNumber ==", screens[0]);
            Assert.Contains("== HomeActivity ==", screens[1]);
        }

        // An unknown trip number shows the app's message and the driver goes on; trip 7500 is
        // downloaded as a paperless (RSP) trip with its deliveries' planned items, a delivery's
        // details are opened from the preview and from the schedule, the trip is started with its
        // typed vehicle (none is refused with the app's message) and its begin odometer (0 is
        // refused likewise) and scheduled, and the delivery chosen on the schedule starts as a
        // paperless delivery of its number with its planned quantities (back from its screens
        // steps to the quantities, the number and the schedule; a number typed in that is not on
        // the device goes on to the quantities). Both deliveries are
        // finalised with the receiver's signature, printed by the Bluetooth printer chosen in the
        // home screen's printer configuration, go back to the schedule and are uploaded at its
        // synchronisation; finalising the trip with its end odometer (one below the begin reading
        // shows the app's message and is entered again) uploads the trip's odometer readings (the
        // start one with the vehicle), removes the trip and returns home.
        [Fact]
        public void APaperlessTripIsPreviewedStartedScheduledDeliveredAndUploaded()
        {
            var login = JobsHost.LogIn("DRIVER3", "Signpad#3").Concat(JobsHost.ChoosePrinter(1, "00:22:58:01:75:00")).ToArray();
            var screens = host.Launch(login.Concat(new[]
            {
                "tap Paperless delivery",
                "type txtTripNumber 9999", "tap btnContinue",
                "type txtTripNumber 7500", "tap btnContinue",
                "tap ibtnInfoIndicatorBtn#2", "tap btnTripDeliveryDetailsBack",
                "tap btnTripPreviewContinue", "press Yes", "tap btnVehicleSubmit", "type etVehicleCode tr 7501", "tap btnVehicleSubmit",
                "type edtBarometer 0", "tap btnPageSubmit", "press OK", "type edtBarometer 12345", "tap btnPageSubmit",
                "tap custInfo#1", "tap btnTripDeliveryDetailsBack",
                "tap 0080007511", "tap startDelivery", "tap btnEnterRefContinue", "tap btn_next",
                "tap btnSupply", "tap Non-ICC0",
                "tap fab", "type enterMaterial 777777", "type enterQnty 1", "tap btnPageSubmit", "press OK", "tap lblCloseBtn",
                "tap fab", "type enterMaterial 100050", "type enterQnty 1", "tap btnPageSubmit",
                "tap fab", "type enterMaterial 100020", "type enterQnty 2", "tap btnPageSubmit",
                "tap btnFinalize", "tap Finalise", "press OK", "type inpRcvrName Maria Lindner", "tap signatureView", "tap btnPrintPreview", "back",
                "tap btnFinalize", "type inpRcvrName Maria Lindner", "tap signatureView", "tap Finalise", "press Yes", "press No",
                "tap 0080007510", "tap startDelivery", "tap btnEnterRefContinue", "tap btn_next", "back", "back",
                "type edit_enterrefnumview_refNumValue 0080007599", "tap btnEnterRefContinue", "back", "back",
                "tap 0080007510", "tap startDelivery", "tap btnEnterRefContinue", "tap btn_next", "tap btnSupply", "tap Non-ICC0",
                "tap fab", "type enterMaterial 100010", "type enterQnty 3", "tap btnPageSubmit",
                "tap fab", "type enterMaterial 100040", "type enterQnty 2", "tap btnPageSubmit",
                "tap btnReturn", "tap Non-ICC0", "tap fab", "type enterMaterial 100010", "type enterQnty 3", "tap btnPageSubmit",
                "tap btnFinalize", "type inpRcvrName Uwe Krause", "tap signatureView", "tap Finalise", "press Yes", "press No", "tap Synchronize",
                "tap btnFinalize", "type edtBarometer 12000", "tap btnPageSubmit", "press OK", "type edtBarometer 12480", "tap btnPageSubmit"
            }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("== EnterTripNumber ==", screens[0]);
            Assert.Matches("lblErrorMsg: TextView \"[^\"]+\"", screens[2]);
            Assert.Contains("tvListPreviewDeliveryNo: TextView \"0080007511\"", screens[4]);
            Assert.Contains("== TripDeliveryDetails ==", screens[5]);
            Assert.Contains("materialNumber: TextView \"100020\"", screens[5]);
            Assert.Contains("tvSupplyCounter: TextView \"0/3\"", screens[5]);
            Assert.Contains("== TripPreview ==", screens[6]);
            Assert.Contains("ButtonYes", screens[7]);
            Assert.Contains("== RSPEnterVehicleNumber ==", screens[8]);
            Assert.Contains("tvVehicleError: TextView \"Please enter the vehicle code.\"", screens[9]);
            Assert.Contains("== BeginEndOdometer ==", screens[11]);
            Assert.Contains("popupmsg: TextView \"Please enter an odometer reading between 1 and 9999999.\"", screens[13]);
            Assert.Contains("== SchduleTripActivity ==", screens[16]);
            Assert.Contains("txt_delivery: TextView \"Deliveries: 2\"", screens[16]);
            Assert.Contains("tvSupplyCounter: TextView \"0/5\"", screens[17]);
            Assert.Contains("tvReturnCounter: TextView \"0/3\"", screens[17]);
            Assert.Contains("== SchduleTripActivity ==", screens[18]);
            Assert.Contains("edit_enterrefnumview_refNumValue: EditText \"0080007511\"", screens[20]);
            Assert.Contains("et_quanSupply: EditText \"3\"", screens[21]);
            Assert.Contains("== DirectDeliveryMainActivity ==", screens[22]);
            Assert.Contains("popupmsg: TextView \"Unknown materials are not allowed.\"", screens[28]);
            Assert.Contains("popupmsg: TextView \"Please enter the name of the receiver.\"", screens[40]);
            Assert.Matches("PreviewWebView: WebView \"RECEIPT\\\\nDelivery: 0080007511 .*Customer: Maria Lindner", screens[44]);
            Assert.Contains("== DirectDeliveryMainActivity ==", screens[45]);
            Assert.Contains("StatusText: TextView \"D\"", screens[51]);
            Assert.Contains("== EnterQuantityActivity ==", screens[56]);
            Assert.Contains("== EnterRefNumActivity ==", screens[57]);
            Assert.Contains("== EnterQuantityActivity ==", screens[59]);
            Assert.Contains("et_quanSupply: EditText \"\"", screens[59]);
            Assert.Contains("== SchduleTripActivity ==", screens[61]);
            Assert.Contains("== SchduleTripActivity ==", screens[^8]);
            Assert.Contains("btnFinalize: Button \"Finalise\"", screens[^8]);
            Assert.Contains("popupmsg: TextView \"The end odometer reading must be greater than the start reading.\"", screens[^5]);
            Assert.Contains("edtBarometer: EditText \"\"", screens[^4]);
            Assert.Contains("Please enter the end odometer reading", screens[^3]);
            Assert.Contains("txtPreviousOdometer: EditText \"12345\"", screens[^3]);
            Assert.Contains("== HomeActivity ==", screens[^2]);
            var printed = host.BluetoothPrinted("00:22:58:01:75:00");
            Assert.True(printed.IndexOf("Direct delivery: 0080007511") < printed.IndexOf("Direct delivery: 0080007510"));

            var uploads = Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2124_*.xml").Select(File.ReadAllText).ToArray();
            Assert.Contains(uploads, u => u.Contains("DeliveryNbr=\"0080007511\"") && u.Contains("Qty=\"2.000\" GasCode=\"100020\""));
            Assert.Contains(uploads, u => u.Contains("DeliveryNbr=\"0080007510\"") && u.Contains("<Returns Qty=\"3.000\">"));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(host.StoreFolder, "images"), "*_00800075*.png").Length);
            Assert.Contains("ShipmentNumber=\"0000007500\" OdometerStart=\"12345\"", File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2129_*.xml").Single()));
            Assert.Contains("TruckId=\"TR 7501\"", File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2129_*.xml").Single()));
            Assert.Contains("ShipmentNumber=\"0000007500\" OdometerStart=\"0\" OdometerEnd=\"12480\"", File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2130_*.xml").Single()));

            using var db = new SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal(0, db.ExecuteScalar<int>("select count(*) from Trip where shipment_number = ?", "0000007500"));
            Assert.Equal(0, db.ExecuteScalar<int>("select count(*) from Delivery where delivery_number in ('0080007510', '0080007511')"));
        }
    }
}
