using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The variable volume job: the variable-volume entry the direct delivery opens for a
    /// batch-managed cylinder, driven at the launcher by a driver of the NIPP Intouch system.
    /// </summary>
    public sealed class VariableVolumeTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // Each scanned cylinder of the batch-managed product asks for its variable volume; an
        // empty volume shows the app's message and the entry stays open; the entered volumes are
        // kept with the delivered cylinders; the signed delivery asks for its receipt's layout, chosen
        // in the drawer's Preferred Layout, its receipt (the NIPP backend's layout) is printed with
        // the delivery number and the delivered cylinders on the chosen printer, and it is uploaded
        // with both and the signature at the next synchronisation.
        [Fact]
        public void EachScannedBatchCylinderTakesItsVariableVolume()
        {
            var logIn = new[] { "pick country_spinner 2" }.Concat(JobsHost.LogIn().Skip(1)).Concat(JobsHost.ChoosePrinter(1, "00:22:58:01:67:01")).ToArray();
            var screens = host.Launch(logIn.Concat(new[]
            {
                "tap Synchronize", "tap Direct delivery", "type edit_enterrefnumview_deliveryNumValue 0080670001", "tap btnEnterRefContinue",
                "type et_quanSupply 2", "tap btn_next", "tap btnSupply",
                "scan HA006701", "tap btnSubmit", "press OK", "type etVarVol 47.5", "tap btnSubmit",
                "scan HA006702", "type etVarVol 52.25", "tap btnSubmit",
                "tap btnFinalize", "type inpRcvrName Hans Berger", "tap signatureView", "tap Finalise", "press OK",
                "tap selectPrintlayout", "pick adr_recycler_view 0", "tap btnSubmit", "tap btnFinalize", "tap Finalise", "press Yes", "press No"
            }).ToArray()).Skip(logIn.Length + 1).ToArray();

            Assert.Contains("etVarVol: EditText", screens[7]);
            Assert.Contains("Invalid variable volume.", screens[8]);
            Assert.Contains("etVarVol: EditText", screens[9]);
            Assert.Contains("txtDialogMaterialNumber: TextView \"670010\"", screens[14]);
            Assert.Contains("tvSupplyCounter: TextView \"2/2\"", screens[14]);
            Assert.Contains("No language is configured for the delivery note.", screens[18]);
            Assert.Contains("ADRLanguageText: TextView \"DirectDeliveryReceipt\"", screens[20]);
            Assert.Contains("inpRcvrName: EditText \"Hans Berger\"", screens[23]);
            Assert.Contains("Do you want to print another copy?", screens[25]);
            Assert.Contains("== HomeActivity ==", screens[26]);
            var printed = host.BluetoothPrinted("00:22:58:01:67:01");
            Assert.Contains("Delivery: 0080670001", printed);
            Assert.Matches("Supplied: 670010 .*2   Returned: 0.*\n.*Cylinders: HA006701 HA006702", printed);

            var database = Directory.GetFiles(host.AppFiles, "ng_global.db", SearchOption.AllDirectories).Single();
            using (var connection = new SQLite.SQLiteConnection(database))
            {
                Assert.Equal("HA006701:47.5,HA006702:52.25", string.Join(",", connection.QueryScalars<string>(
                    "select barcode || ':' || variable_volume from DeliveryItemActual where is_return = 0 order by id")));
            }

            var next = host.Launch(JobsHost.LogIn().Skip(2).Concat(new[] { "tap Synchronize", "tap Direct delivery", "type edit_enterrefnumview_deliveryNumValue 0055123401",
                "tap btnEnterRefContinue", "type et_quanReturn 1", "tap btn_next", "tap btnReturn", "scan HA000103", "tap btnFinalize", "press Yes", "tap btnFinalize" }).ToArray());
            // A return the register does not know is looked up once; Finalize does not ask again.
            Assert.Contains("The barcodes will be resolved by SAP.", next[14]);
            Assert.Contains("inpRcvrName: EditText", next[16]);
            var upload = File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2122_*.xml").Single());
            Assert.Contains("DeliveryNbr=\"0080670001\"", upload);
            Assert.Contains("Serial=\"HA006701\"", upload);
            Assert.Contains("Serial=\"HA006702\"", upload);
            Assert.Single(Directory.GetFiles(Path.Combine(host.StoreFolder, "images"), "*_0080670001.png"));
        }
    }
}
