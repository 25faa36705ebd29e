using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The single (retail) delivery job, driven at the launcher as a driver does it, against the
    /// backend stand-in's orders.
    /// </summary>
    public sealed class SingleDeliveryTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // The printer is chosen from the download screen; a number of the wrong length is refused
        // with the app's message; the right one is downloaded, previewed with its customer (back
        // from the preview returns to the download) and processed (the drawer's Customer Details
        // shows the preview again, back returns to the download): an unknown material typed in, an
        // added material without number and an unknown barcode are refused, supplies and a return
        // entered and confirmed, the note previewed, the delivery signed and submitted. Its rows
        // and receipt image are in the database; at the next start the synchronisation uploads the
        // entered quantities.
        [Fact]
        public void ADriverDeliversADeliveryDownloadedByNumber()
        {
            var screens = host.Launch(JobsHost.LogIn().Concat(new[]
            {
                "tap Single delivery", "tap btnDownloadPrinter", "pick spPrinterType 1", "type etPrinterAddress 00:22:58:01:76:01", "tap btnPrinterSave",
                "type etDownloadNumber 80001001", "tap btnDownload", "type etDownloadNumber 0080001001", "tap btnDownload", "back", "tap btnDownload",
                "tap btnContinue", "tap menu_navigate_to_customer_details", "back", "tap btnDownload", "tap btnContinue",
                "tap btnManualAdd", "type material_entry 999999", "type quantity_entry 1", "tap close",
                "tap menu_add_icon", "tap submit", "tap btnClose", "scan ZZ999999", "press OK", "type etActualQty#1 3", "tap swConfirmation#1", "tap swConfirmation#2",
                "tap btnReturn", "type etActualQty#1 2", "tap swConfirmation#1", "tap btnFinalize", "tap btnPrintPreview", "back",
                "type finalise_tvReceiverName Uwe Krause", "tap finalise_signature", "tap finalise_btnSubmit"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== PrinterConfiguration ==", screens[1]);
            Assert.Contains("== DeliveryDownload ==", screens[4]);
            Assert.Contains("The delivery number must have 10 characters.", screens[6]);
            Assert.Contains("Metallbau Krause GmbH", screens[8]);
            Assert.Contains("== DeliveryDownload ==", screens[9]);
            Assert.Contains("delivery_number: TextView \"0080001001\"", screens[11]);
            Assert.Contains("tvCustomerDetails: TextView \"C-10001\\nMetallbau Krause GmbH", screens[12]);
            Assert.Contains("== DeliveryDownload ==", screens[13]);
            Assert.Contains("delivery_number: TextView \"0080001001\"", screens[15]);
            Assert.Contains("material_error: TextView \"Invalid material number.\"", screens[18]);
            Assert.Contains("MaterialNumberErrMsg: TextView \"This field is mandatory.\"", screens[21]);
            Assert.Contains("Invalid barcode.", screens[23]);
            Assert.Contains("tvFinalizeCounter: TextView \"6/9\"", screens[30]);
            Assert.Contains("== PreviewNoteActivity ==", screens[32]);
            Assert.Contains("PreviewWebView: WebView \"DELIVERY NOTE\\nDelivery: 0080001001", screens[32]);
            Assert.Contains("finalise_btnSubmit", screens[33]);
            Assert.Contains("== HomeActivity ==", screens[36]);

            var database = Directory.GetFiles(host.AppFiles, "ng_global.db", SearchOption.AllDirectories).Single();
            using (var connection = new SQLite.SQLiteConnection(database))
            {
                Assert.Equal("3,1,2", string.Join(",", connection.QueryScalars<int>("select quantity_actual from DeliveryItemActual order by id")));
                Assert.Equal(1, connection.ExecuteScalar<int>("select count(*) from Resource where type = 'ReceiptImage' and signer_name = 'Uwe Krause'"));
            }

            Assert.Contains("Synchronisation successful.", host.Launch("type passwordInput Cylinder#1", "tap buttonLogin", "tap Synchronize")[3]);
            var uploaded = File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*.xml").Single());
            Assert.Contains("DeliveryNbr=\"0080001001\"", uploaded);
            Assert.Contains("Qty=\"3.000\" GasCode=\"100010\"", uploaded);
            Assert.Contains("Qty=\"1.000\" GasCode=\"100040\"", uploaded);
            Assert.Contains("<Returns Qty=\"2.000\">", uploaded);
            Assert.Single(Directory.GetFiles(Path.Combine(host.StoreFolder, "images"), "*_0080001001.png"));
        }

        // A quantity cleared and confirmed with enter without typing is taken as 0; the app goes on.
        [Fact]
        public void AClearedQuantityIsTakenAsZero()
        {
            var screens = host.Launch(JobsHost.LogIn().Concat(new[]
            {
                "tap Single delivery", "type etDownloadNumber 0080001001", "tap btnDownload", "tap btnContinue", "type etActualQty#1", "press enter"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("etActualQty: EditText \"4\"", screens[3]);
            Assert.DoesNotContain("the app threw", screens[5]);
            Assert.Contains("etActualQty: EditText \"0\"", screens[5]);
        }

        // A supply and a return quantity changed with the plus button keep their value when the
        // list is drawn again after a change of tab, and the return is confirmed with it.
        [Fact]
        public void AChangedQuantityIsKeptWhenTheListIsDrawnAgain()
        {
            var screens = host.Launch(JobsHost.LogIn().Concat(new[]
            {
                "tap Single delivery", "type etDownloadNumber 0080001001", "tap btnDownload", "tap btnContinue", "tap btnAddQty#1", "tap btnReturn", "tap btnSupply",
                "tap btnReturn", "tap btnAddQty#1", "tap btnAddQty#1", "tap btnSupply", "tap btnReturn", "tap swConfirmation#1"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("etActualQty: EditText \"5\"", screens[6]);
            Assert.Contains("etActualQty: EditText \"2\" (disabled)", screens[12]);
        }
    }
}
