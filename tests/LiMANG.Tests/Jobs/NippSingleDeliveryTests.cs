using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// Single delivery on the second and third systems of the backend configuration, NIPP Intouch
    /// and NIPP Impress backends on the same server stand-in, driven at the launcher as a driver
    /// does it.
    /// </summary>
    public sealed class NippSingleDeliveryTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // The driver picks the NIPP country row, logs in (the home menu comes with the NIPP
        // register), synchronises, chooses the ADR language and the printer in the home drawer;
        // downloads the delivery by number and prints its ADR report on the chosen printer;
        // chooses the delivery note's layout; scans a cylinder the synchronised batch register
        // knows, an unknown barcode is refused with the app's message, a second cylinder is added
        // in the add barcode dialog; the non-ICC supply and the return are entered and confirmed,
        // the pending order overridden; the note preview's Back keeps the confirmations; the
        // delivery is signed and submitted. Its rows are in the database against the
        // synchronised products; the next start's synchronisation uploads the entered quantities.
        [Fact]
        public void ADriverOfTheNippBackendDeliversADeliveryDownloadedByNumber()
        {
            var logIn = new[] { "pick country_spinner 2" }.Concat(JobsHost.LogIn().Skip(1)).ToArray();
            var screens = host.Launch(logIn.Concat(new[] { "tap Synchronize", "tap navigation_menu_adr_languages", "tap ADRLanguageText#1", "tap btnSubmit" })
                .Concat(JobsHost.ChoosePrinter(1, "00:22:58:01:81:01")).Concat(new[]
            {
                "tap Single delivery", "type etDownloadNumber 0080008101", "tap btnDownload", "tap ButtonYes", "tap btnContinue",
                "tap menu_select_layout", "tap ADRLanguageText#1", "tap btnSubmit", "press OK",
                "scan HA006401", "scan AC000301", "press OK", "tap btnManualAdd", "type txtSerialBarcode HA006402",
                "type txtConfirmSerialBarcode HA006402", "type txtProd 100040", "type txtbatch B2025-064", "tap btnOK",
                "tap tvTripDeliveryHeaderTitle#2", "type etActualQty#1 2", "tap swConfirmation#1",
                "tap btnReturn", "type etActualQty#1 2", "tap swConfirmation#1", "tap btnFinalize", "tap ButtonYes",
                "tap btnPrintPreview", "back",
                "type finalise_tvReceiverName Uwe Krause", "tap finalise_signature", "tap finalise_btnSubmit"
            }).ToArray()).Skip(logIn.Length + 1).ToArray();

            Assert.Contains("Synchronisation successful.", screens[0]);
            Assert.Contains("ADRLanguageText: TextView \"ADRReportEnglish\"", screens[1]);
            Assert.Contains("1 deliveries downloaded.", screens[10]);
            Assert.Contains("== DeliveryCustomerPreview ==", screens[11]);
            Assert.Contains("ADR REPORT", host.BluetoothPrinted("00:22:58:01:81:01"));
            Assert.Contains("delivery_number: TextView \"0080008101\"", screens[12]);
            Assert.Contains("ADRLanguageText: TextView \"DeliveryNote\"", screens[13]);
            Assert.Contains("tvQuantity: TextView \"1/2\"", screens[17]);
            Assert.Contains("Invalid barcode.", screens[18]);
            Assert.Contains("txtSerialBarcode", screens[20]);
            Assert.Contains("tvQuantity: TextView \"2/2\"", screens[25]);
            Assert.DoesNotContain("-- dialog --", screens[25]);
            Assert.Contains("has a pending order", screens[32]);
            Assert.Contains("finalise_btnSubmit", screens[33]);
            Assert.Contains("PreviewWebView: WebView \"DELIVERY NOTE\\nDelivery: 0080008101", screens[34]);
            Assert.Contains("finalise_btnSubmit", screens[35]);
            Assert.DoesNotContain("-- dialog --", screens[35]);
            Assert.Contains("== HomeActivity ==", screens[38]);

            var database = Directory.GetFiles(host.AppFiles, "ng_global.db", SearchOption.AllDirectories).Single();
            using (var connection = new SQLite.SQLiteConnection(database))
            {
                Assert.Equal("100020:2:0:1,100040:2:0:,100010:3:1:1", string.Join(",", connection.QueryScalars<string>(
                    "select p.product_code || ':' || cast(i.quantity as int) || ':' || i.is_return || ':' || ifnull(i.is_quantity_confirmed, '') from DeliveryItemPlanned i " +
                    "join Product p on p.id = i.material_id join Delivery d on d.id = i.delivery_id where d.delivery_number = '0080008101' order by i.id")));
                Assert.Equal("100040:HA006401:0,100040:HA006402:0,100020::0,100010::1", string.Join(",", connection.QueryScalars<string>(
                    "select p.product_code || ':' || ifnull(a.barcode, '') || ':' || a.is_return from DeliveryItemActual a join Product p on p.id = a.material_id order by a.id")));
            }

            Assert.Contains("Synchronisation successful.", host.Launch("type passwordInput Cylinder#1", "tap buttonLogin", "tap Synchronize")[3]);
            var uploaded = File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*.xml").Single());
            Assert.Contains("DeliveryNbr=\"0080008101\"", uploaded);
            Assert.Contains("Qty=\"2.000\" GasCode=\"100020\"", uploaded);
            Assert.Contains("Serial=\"HA006401\"", uploaded);
            Assert.Matches("Serial=\"HA006402\"[^>]*Manualentered=\"Y\" DeliveryItemNumber=\"20\"", uploaded);
            Assert.Contains("<Returns Qty=\"2.000\">", uploaded);
            Assert.Single(Directory.GetFiles(Path.Combine(host.StoreFolder, "images"), "*_0080008101.png"));
        }

        // A delivery with a planned material that the synchronised products do not know opens
        // for processing; the material keeps what the download gave it.
        [Fact]
        public void ADeliveryWithAnUnknownPlannedMaterialOpens()
        {
            using var unknown = new JobsHost(data => File.WriteAllText(Path.Combine(data, "orders.json"), File.ReadAllText(Path.Combine(data, "orders.json")).Replace(
                "\"100020\", \"quantity\": 2 }, { \"material\": \"100040\", \"quantity\": 2 }", "\"100020\", \"quantity\": 2 }, { \"material\": \"999999\", \"quantity\": 1 }, { \"material\": \"100040\", \"quantity\": 2 }")));
            var logIn = new[] { "pick country_spinner 2" }.Concat(JobsHost.LogIn().Skip(1)).ToArray();
            var screens = unknown.Launch(logIn.Concat(new[] { "tap Synchronize", "tap Single delivery", "type etDownloadNumber 0080008101", "tap btnDownload", "tap ButtonYes", "tap btnContinue" }).ToArray());
            Assert.Contains("== SingleDeliveryProcessing ==", screens[logIn.Length + 6]);
            Assert.Contains("tvSupplyCounter: TextView \"0/5\"", screens[logIn.Length + 6]);
        }

        // On the third system, a NIPP Impress backend, the delivery comes through the GenFive
        // download with the synchronised products as its materials; its shortage opens the DIFOT
        // summary at finalise, whose reason list holds the synchronised reason codes; "Customer
        // not present" is given to all items; the Submit without a receiver name is refused with
        // the app's message; signed, the delivery note is printed on the chosen printer; the ADR
        // products stored at the download for the planned materials (printed then, one unit each)
        // lose the one not scanned and are printed with the delivered and returned quantities
        // before the delivery is submitted; the due list's Print ADR prints them again; the next
        // start's synchronisation uploads it with the DIFOT code of the undelivered item. On a
        // second delivery, scanned cylinders are listed as UNKNOWN under their serials; the
        // finalise offers the SAP lookup, which finds nothing for HA000199, a serial the backend
        // does not know, and says so; back on the supply tab, the drawer's lookup gives HA000105
        // its material and leaves HA000199 unresolved, so the finalise asks for a manual
        // resolution; with the server stopped the drawer's lookup fails with the app's message; the
        // unresolved serial, shown at the first tap on its expander, is ticked and deleted.
        [Fact]
        public void ADriverOfTheImpressBackendPrintsTheDeliveryNoteAfterTheDifotSummary()
        {
            var logIn = new[] { "pick country_spinner 3" }.Concat(JobsHost.LogIn().Skip(1)).ToArray();
            var screens = host.Launch(logIn.Concat(new[] { "tap Synchronize", "tap navigation_menu_adr_languages", "tap ADRLanguageText#1", "tap btnSubmit" })
                .Concat(JobsHost.ChoosePrinter(1, "00:22:58:01:63:01")).Concat(new[]
            {
                "tap Single delivery", "type etDownloadNumber 0080630001", "tap btnDownload", "tap ButtonYes", "tap btnContinue", "press OK",
                "tap menu_select_layout", "tap ADRLanguageText#1", "tap btnSubmit", "press OK",
                "tap tvTripDeliveryHeaderTitle#2", "type etActualQty#1 2", "tap swConfirmation#1",
                "tap btnReturn", "type etActualQty#1 2", "tap swConfirmation#1", "tap btnFinalize", "press OK",
                "tap txtReasonCode#2", "tap SelectdifotCheckbox#2", "tap checkboxall", "tap deli_scan", "tap btnContinue",
                "tap finalise_btnSubmit", "press OK", "type finalise_tvReceiverName Uwe Krause", "tap finalise_signature", "tap finalise_btnSubmit",
                "tap ButtonYes", "tap ButtonNo", "tap ButtonYes", "tap ButtonYes", "tap ButtonNo", "tap Shipment", "tap menu_DD_Print_ADR"
            }).ToArray()).Skip(logIn.Length + 1).ToArray();

            Assert.Contains("ADR REPORT", host.BluetoothPrinted("00:22:58:01:63:01"));
            Assert.Contains("ADR quantity: 3   Gross weight: 213", host.BluetoothPrinted("00:22:58:01:63:01"));
            Assert.Contains("tvMaterialNum: TextView \"100040\"", screens[13]);
            Assert.Contains("Please enter the DIFOT information.", screens[24]);
            Assert.Contains("masterCode: TextView \"100020\"", screens[25]);
            Assert.Contains("SelectDifotreasonDescription: TextView \"Customer not present\"", screens[26]);
            Assert.Contains("txtReasonCode: TextView \"01\"", screens[29]);
            Assert.Contains("Please enter the name of the receiver.", screens[31]);
            Assert.Contains("Do you want to print the document?", screens[35]);
            Assert.Contains("planned items that were not scanned will be deleted", screens[37]);
            Assert.Contains("== HomeActivity ==", screens[40]);
            var printed = host.BluetoothPrinted("00:22:58:01:63:01");
            Assert.Contains("DELIVERY NOTE", printed);
            Assert.Contains("Delivery: 0080630001", printed);
            Assert.Contains("Do you want to print another copy?", screens[36]);
            Assert.Equal(2, printed.Split("ADR quantity: 3   Gross weight: 225").Length - 1);
            Assert.EndsWith("ADR quantity: 3   Gross weight: 225^FS\n^XZ\n", printed.Replace("\r", string.Empty));

            var database = Directory.GetFiles(host.AppFiles, "ng_global.db", SearchOption.AllDirectories).Single();
            using (var connection = new SQLite.SQLiteConnection(database))
            {
                Assert.Equal("100020:2:0,100010:2:1", string.Join(",", connection.QueryScalars<string>(
                    "select material_id || ':' || quantity_actual || ':' || is_return from DeliveryItemActual order by id")));
                Assert.Equal("D", connection.ExecuteScalar<string>("select delivery_status from Delivery where delivery_number = '0080630001'"));
                Assert.Equal("100020:0,100010:3.0000", string.Join(",", connection.QueryScalars<string>(
                    "select product_code || ':' || adr_quantity from ProductBarcode order by id")));
            }

            Assert.Contains("Synchronisation successful.", host.Launch("type passwordInput Cylinder#1", "tap buttonLogin", "tap Synchronize")[3]);
            var uploaded = File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2123_*.xml").Single());
            Assert.Contains("<SingleDeliverQuantityDiscrepencies DeliveryItemNumber=\"20\" DIFOTCode=\"01\" QuantityNotDelivered=\"1.000\"", uploaded);
            Assert.Contains("<SingleDeliverQuantityDiscrepencies DeliveryItemNumber=\"10\" DIFOTCode=\"01\" QuantityNotDelivered=\"0.000\"", uploaded);

            var lookup = host.Launch("type passwordInput Cylinder#1", "tap buttonLogin", "tap Single delivery", "type etDownloadNumber 0080550001",
                "tap btnDownload", "tap ButtonYes", "tap btnContinue", "press OK", "scan HA000199", "tap btnFinalize", "tap ButtonYes", "press OK",
                "tap btnSupply", "scan HA000105", "tap menu_getserial_material", "tap btnFinalize", "press OK", JobsHost.StopServer, "tap menu_getserial_material",
                "press OK", JobsHost.StartServer, "tap menu_getserial_material",
                "press OK", "tap btnExpandCollapse", "tap HA000199 long", "tap HA000199", "tap btnDelete", "press Yes");
            Assert.Contains("tvMaterialNum: TextView \"UNKNOWN\"", lookup[9]);
            Assert.Contains("The barcodes will be resolved by SAP.", lookup[10]);
            Assert.Contains("Failed to get the serial numbers from SAP.", lookup[11]);
            Assert.DoesNotContain("-- dialog --", lookup[12]);
            Assert.Contains("tvQuantity: TextView \"2/0\"", lookup[14]);
            Assert.Contains("tvQuantity: TextView \"1/0\"", lookup[15]);
            Assert.Contains("tvQuantity: TextView \"1/2\"", lookup[15]);
            Assert.DoesNotContain("-- dialog --", lookup[15]);
            Assert.Contains("Please resolve the barcodes manually.", lookup[16]);
            Assert.Contains("Download failed: GetSerialMaterials interface call failed!", lookup[18]);
            // The server back (its earlier session tokens gone), the app gets a new one and the lookup
            // answers again: HA000199 is unknown to SAP.
            Assert.Contains("Failed to get the serial numbers from SAP.", lookup[20]);
            // The unresolved serial's rows open at the first tap on the expander; ticked, it is deleted.
            Assert.Contains("TextView \"HA000199\"", lookup[22]);
            Assert.DoesNotContain("UNKNOWN", lookup[26]);
            using (var connection = new SQLite.SQLiteConnection(database))
            {
                Assert.Equal("100040:HA000105:CYL", string.Join(",", connection.QueryScalars<string>(
                    "select a.material_id || ':' || a.barcode || ':' || ifnull(a.uom, '') from DeliveryItemActual a join Delivery d on d.id = a.delivery_id " +
                    "where d.delivery_number = '0080550001' order by a.id")));
            }
        }
    }
}
