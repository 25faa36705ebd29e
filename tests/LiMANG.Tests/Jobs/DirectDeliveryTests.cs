using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The direct delivery job, driven at the launcher as a driver does it, against the backend
    /// stand-in.
    /// </summary>
    public sealed class DirectDeliveryTests : IDisposable
    {
        // Finished direct deliveries may be deleted from View transactions; temp tags are taken in
        // deliveries of a ten-digit range.
        private readonly JobsHost host = new JobsHost(data => File.WriteAllText(Path.Combine(data, "configuration.json"),
            File.ReadAllText(Path.Combine(data, "configuration.json")).Replace("\"DeliverCylinder\": {", "\"DeliverCylinder\": { \"AllowChgAfterReceipt\": \"Yes\", \"TempTagDirectDeliveryRanges\": \"0055000000-9999999999\",")));

        public void Dispose()
        {
            host.Dispose();
        }

        // An empty reference number is refused with the app's message; the delivery then takes a
        // scanned reference number, planned quantities (back from the delivery returns to them)
        // and two non-serialised materials (an unknown one is refused with the app's message), is
        // finalised with the receiver's name (none is refused) and signature, printed by the
        // Bluetooth printer chosen in the home screen's printer configuration and uploaded with
        // the materials entered at the synchronisation as a 2122. One finalised with the server
        // stopped is counted and listed in View transactions, printed and deleted from there, and
        // nothing more goes up at the next synchronisation. Back from the number screen returns home;
        // of two serials scanned in a delivery, the one ticked is deleted; a returned cylinder's
        // complaint reason is changed from its row; a temp tag scanned there asks to be confirmed.
        [Fact]
        public void ADriverDeliversMaterialsDirectlyAndTheDeliveryIsUploaded()
        {
            var login = JobsHost.LogIn().Concat(JobsHost.ChoosePrinter(1, "00:22:58:01:77:01")).ToArray();
            var screens = host.Launch(login.Concat(new[]
            {
                "tap Direct delivery", "tap btnEnterRefContinue", "press OK",
                "scan 0077010001",
                "type et_quanSupply 3", "type et_quanReturn 1", "tap btn_next", "back", "tap btn_next",
                "tap btnSupply", "tap Non-ICC0",
                "tap fab", "type enterMaterial 999999", "type enterQnty 1", "tap btnPageSubmit", "press OK", "tap lblCloseBtn",
                "tap fab", "type enterMaterial 300010", "type enterQnty 2", "tap btnPageSubmit",
                "tap fab", "type enterMaterial 400010", "type enterQnty 1", "tap btnPageSubmit",
                "tap btnFinalize", "press Yes", "tap Finalise", "press OK", "type inpRcvrName Hans Berger", "tap signatureView", "tap btnPrintPreview", "back",
                "tap btnFinalize", "press Yes", "type inpRcvrName Hans Berger", "tap signatureView", "tap Finalise", "press Yes", "press No", "tap Synchronize",
                JobsHost.StopServer, "tap Direct delivery", "scan 0055123402", "type et_quanSupply 1", "tap btn_next", "tap btnSupply", "tap Non-ICC0",
                "tap fab", "type enterMaterial 300010", "type enterQnty 1", "tap btnPageSubmit",
                "tap btnFinalize", "type inpRcvrName Hans Berger", "tap signatureView", "tap Finalise", "press No", "tap View transactions",
                "tap 0055123402", "tap BtnPrint", "tap 0055123402 long", "tap maincheck", "tap BtnDelete", "press Yes", "press OK", "back",
                JobsHost.StartServer, "tap Synchronize", "tap Direct delivery", "back",
                "tap Direct delivery", "scan 0055123409", "type et_quanSupply 2", "tap btn_next", "scan HA000101", "scan HA000102",
                "tap btnShowScannedBarcodes", "tap HA000102 long", "tap btnDelete", "press Yes", "tap btnShowScannedBarcodes", "scan TT000001"
            }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("Invalid delivery number.", screens[1]);
            Assert.Contains("== EnterQuantityActivity ==", screens[3]);
            Assert.Contains("== DirectDeliveryMainActivity ==", screens[6]);
            Assert.Contains("et_quanSupply: EditText \"3\"", screens[7]);
            Assert.Contains("== DirectDeliveryMainActivity ==", screens[8]);
            Assert.Contains("popupmsg: TextView \"Unknown materials are not allowed.\"", screens[14]);
            Assert.Contains("Return quantity 0 is less than the planned quantity 1.", screens[25]);
            Assert.Contains("inpRcvrName: EditText \"\" (hint: Inp rcvr name)\n", screens[26]);
            Assert.Contains("popupmsg: TextView \"Please enter the name of the receiver.\"", screens[27]);
            Assert.Matches("PreviewWebView: WebView \"RECEIPT.*Customer: Hans Berger.*Supplied: 300010 .* 2 Unit", screens[31]);
            Assert.Contains("== DirectDeliveryMainActivity ==", screens[32]);
            Assert.Contains("Do you want to print the document?", screens[37]);
            Assert.Contains("Do you want to print another copy?", screens[38]);
            Assert.Contains("== HomeActivity ==", screens[39]);
            var printed = host.BluetoothPrinted("00:22:58:01:77:01");
            Assert.Contains("Direct delivery: 0077010001   Driver: Hans Becker", printed);
            Assert.Matches("Delivery: 0077010001 .*\n.*Customer: Hans Berger.*\n.*Supplied: 300010 .* 2 Unit.*\n.*Supplied: 400010 .* 1 Unit", printed);

            Assert.Contains("tv_syncTransactions: TextView \"1/1\"", screens[55]);
            Assert.Contains("lblDeliveryNumber: TextView \"0055123402\"", screens[56]);
            Assert.Contains("Delivery: 0055123402", host.BluetoothPrinted("00:22:58:01:77:01"));
            Assert.Contains("The transaction has been deleted.", screens[62]);
            Assert.Contains("== HomeActivity ==", screens[67]);
            Assert.Contains("Do you want to delete the selected item?", screens[76]);
            Assert.Contains("tvBarcode: TextView \"HA000101\"", screens[78]);
            Assert.DoesNotContain("HA000102", screens[78]);
            Assert.Contains("Barcode {TT000001} is a temporary tag. Do you want to continue?", screens[79]);
            using (var db = new SQLite.SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db")))
                Assert.Equal("HA000101", db.ExecuteScalar<string>("SELECT group_concat(barcode) FROM DeliveryItemActual WHERE barcode LIKE ?", "HA%"));

            var upload = File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*.xml")));
            Assert.Contains("Typeid=\"2122\"", upload);
            Assert.Contains("DeliveryNbr=\"0077010001\"", upload);
            Assert.Contains("DelNbrScanned=\"Y\"", upload);
            Assert.Matches("Qty=\"2\"[^>]*GasCode=\"300010\"", upload);
            Assert.Matches("Qty=\"1\"[^>]*GasCode=\"400010\"", upload);

            var returned = host.Launch(JobsHost.LogIn().Skip(2).Concat(new[] { "tap Direct delivery", "scan 0055123410", "type et_quanReturn 1", "tap btn_next",
                "tap btnReturn", "tap setComplaintReason", "pick lm_actv_list 1", "scan HA000103", "tap btnShowScannedBarcodes", "tap lblReasonCode", "pick lm_actv_list 2",
                "tap btnShowScannedBarcodes" }).ToArray());
            Assert.Contains("lblReasonCode: TextView \"02\"", returned[14]);
            Assert.Contains("lblReasonCode: TextView \"03\"", returned[17]);
        }

        // On the NIPP Intouch system asking for the reference number alone, two deliveries opened
        // by reference number (no delivery number) are each set delivered (a finished one is not
        // reopened), printed and uploaded with their own cylinder.
        [Fact]
        public void DeliveriesOpenedByReferenceNumberAloneAreEachDeliveredPrintedAndUploaded()
        {
            using var nipp = new JobsHost(data => File.WriteAllText(Path.Combine(data, "configuration.json"), File.ReadAllText(Path.Combine(data, "configuration.json"))
                .Replace("\"DeliverCylinder\": {", "\"DeliverCylinder\": { \"AskForDeliveyNbr\": \"No\", \"AllowChgAfterReceipt\": \"No\",")));
            var login = new[] { "pick country_spinner 2" }.Concat(JobsHost.LogIn().Skip(1)).Concat(JobsHost.ChoosePrinter(1, "00:22:58:01:77:02")).ToArray();
            var screens = nipp.Launch(login.Concat(new[]
            {
                "tap Synchronize", "tap Direct delivery", "type edit_enterrefnumview_refNumValue 4711", "tap btnEnterRefContinue", "type et_quanSupply 1", "tap btn_next",
                "tap btnSupply", "scan HA000101", "tap btnFinalize", "type inpRcvrName Hans Berger", "tap signatureView", "tap Finalise", "press OK",
                "tap selectPrintlayout", "pick adr_recycler_view 0", "tap btnSubmit", "tap btnFinalize", "tap Finalise", "press Yes", "press No",
                "tap Direct delivery", "type edit_enterrefnumview_refNumValue 4712", "tap btnEnterRefContinue", "type et_quanSupply 1", "tap btn_next",
                "tap btnSupply", "scan HA000102", "tap btnFinalize", "type inpRcvrName Hans Berger", "tap signatureView", "tap Finalise", "press Yes", "press No",
                "tap Direct delivery", "type edit_enterrefnumview_refNumValue 4712", "tap btnEnterRefContinue", "press OK", "back", "tap Synchronize"
            }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("has already been delivered.", screens[35]);
            Assert.Matches("Cylinders: HA000101 (.|\n)*Cylinders: HA000102 ", nipp.BluetoothPrinted("00:22:58:01:77:02"));
            var uploads = Directory.GetFiles(Path.Combine(nipp.StoreFolder, "transactions"), "*_2122_*.xml").Select(File.ReadAllText).ToArray();
            Assert.Equal(2, uploads.Length);
            Assert.Contains(uploads, upload => upload.Contains("Reference=\"4712\"") && upload.Contains("Serial=\"HA000102\""));
        }
    }
}
