using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The cryo batch job, driven at the launcher from the home menu of a plant operator
    /// logged in on a new device.
    /// </summary>
    public sealed class CryoBatchTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // Save with no expiry date shows the app's message; the batch confirmed with its expiry
        // date is saved as the one CryoBatch row and the screen returns to the home menu.
        [Fact]
        public void ConfirmedCryoBatchIsSavedWithItsExpiryDate()
        {
            var login = JobsHost.LogIn("PLANTOP1", "Filling!7", "1000");
            var screens = host.Launch(login.Concat(new[] {
                "tap Cryo batch", "type cryOldBatchNo CRY-2027-01", "type cryConfirmBatchNo CRY-2027-01", "tap btnSave", "press OK",
                "tap dateTimePicker", "type datePicker 2027-03-31", "press OK",
                "tap cnfmexpdateTimePicker", "type datePicker 2027-03-31", "press OK", "tap btnSave" }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("== CryoBatchActivity ==", screens[0]);
            Assert.Contains("All fields are mandatory.", screens[3]);
            Assert.Contains("== HomeActivity ==", screens[11]);
            Assert.Contains("toast: Data saved successfully.", screens[11]);
            using var db = new SQLite.SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal("CRY-2027-01|03/31/2027", db.ExecuteScalar<string>("SELECT batch_number || '|' || batch_expiry_date FROM Batch WHERE batch_type = 'CryoBatch'"));
        }

        // On the NIPP (Intouch) system a cylinder scanned in a trip delivery is checked against
        // the batch register: the expired batch is refused with the app's message and the driver
        // goes on; the valid ones are delivered and uploaded when the trip is finalised. The
        // schedule's side menu holds the synchronised auxiliary menu; Finalise trip asks nothing on
        // NIPP (straight to the end odometer) and the upload ends on the home screen. Trip 4711
        // then opens past its memos to the preview: its materials are in the NIPP product register;
        // its delivery 0080001003, confirmed and uploaded, ships the batch item 100030 (2 of batch
        // B2025-061; the 2123 sends no batch numbers) with the others.
        [Fact]
        public void ExpiredBatchIsRefusedInANippTripAndValidBatchesAreUploaded()
        {
            var login = new[] { "pick country_spinner 2" }.Concat(JobsHost.LogIn().Skip(1)).ToArray();
            var screens = host.Launch(login.Concat(new[] {
                "tap Synchronize", "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 9108400", "tap btnContinue", "pick listTrips 0", "tap btnContinue",
                "tap btnTripPreviewContinue", "press Yes", "type etVehicleCode HH-LM-8401", "tap btnVehicleSubmit",
                "type edtBarometer 12345", "type edtReconfirmOdometer 12345", "tap btnPageSubmit", "tap startDelivery",
                "scan HA008401", "press OK", "scan HA008402", "scan HA008403" })
                .Concat(JobsHost.ChoosePrinter(2, "00:11:22:33:66:01").Select(command => command.Replace("navigation_menu_settings", "menu_printer_config"))).Concat(new[] {
                "tap menu_select_layout", "tap ADRLanguageText#1", "tap btnSubmit",
                "tap btnFinalize", "type driverName Uwe Krause", "tap trip_signaturePad", "tap resubmitBtn", "press No",
                "tap btnFinalize", "type edtBarometer 12480", "type edtReconfirmOdometer 12480", "tap btnPageSubmit",
                "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 4711", "tap btnContinue", "pick listTrips 0", "tap btnContinue", "tap btnTripPreviewContinue",
                "press Yes", "type etVehicleCode HH-GS-101", "tap btnVehicleSubmit", "type edtBarometer 20455", "type edtReconfirmOdometer 20455", "tap btnPageSubmit", "tap frameLayout1#3", "tap startDelivery",
                "pick expScanList 2", "tap swToggle#1", "tap swToggle#2", "tap swToggle#3", "tap btnFinalize", "type driverName Maria Lindner", "tap trip_signaturePad", "tap resubmitBtn", "press No", "tap imgUpload" }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("item -: \"Trip Memos\"", screens[13]);
            Assert.Contains("This cylinder has expired.", screens[15]);
            Assert.DoesNotContain("-- dialog --", screens[16]);
            Assert.Contains("tvTripDeliveryHeaderTitle: TextView \"ICC 2/2\"", screens[18]);
            Assert.Contains("Do you want to print another copy?", screens[29]);
            Assert.Contains("== BeginEndOdometer ==", screens[31]);
            Assert.Contains("== HomeActivity ==", screens[34]);
            var deliveries = Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2123_*.xml").Select(File.ReadAllText).ToArray();
            string delivery = deliveries.Single(sent => sent.Contains("DeliveryNbr=\"0080008401\""));
            Assert.Contains("DeliveryNbr=\"0080008401\"", delivery);
            Assert.Contains("Serial=\"HA008402\"", delivery);
            Assert.Contains("Serial=\"HA008403\"", delivery);
            Assert.DoesNotContain("HA008401", delivery);
            Assert.Contains("tvListPreviewDeliveryNo: TextView \"0080001003\"", screens[40]);
            Assert.Contains("Do you want to start the trip?", screens[41]);
            using var db = new SQLite.SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal("100030,100020,300010", string.Join(",", db.QueryScalars<string>("select p.product_code from DeliveryItemPlanned i join Product p on p.id = i.material_id " +
                "join Delivery d on d.id = i.delivery_id where d.delivery_number = ? order by i.id", "0080001003")));
            Assert.Matches("<Ships Qty=\"4.000\">(.|\\n)*Qty=\"2.000\" GasCode=\"100030\"(.|\\n)*GasCode=\"100020\"(.|\\n)*GasCode=\"300010\"", deliveries.Single(sent => sent.Contains("DeliveryNbr=\"0080001003\"")));
        }
    }
}
