using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The plant operator's jobs (plant inventory, goods receipt, material movement, loading), each
    /// driven from the home menu as a person at the launcher drives it, against the backend stand-in.
    /// </summary>
    public sealed class PlantJobsTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        /// <summary>Logs the plant operator in and types the commands; returns what the launcher printed after each.</summary>
        private string[] AtHome(params string[] commands)
        {
            var logIn = JobsHost.LogIn("PLANTOP1", "Filling!7", "1000");
            var screens = host.Launch(logIn.Concat(commands).ToArray());
            Assert.Contains("== HomeActivity ==", screens[logIn.Length]);
            return screens.Skip(logIn.Length + 1).ToArray();
        }

        // Location, expected quantity (a wrong one refused; back from either screen returns to the
        // step before), two scanned cylinders (the duplicate refused), a typed-in cylinder of a
        // material that is no ICC material refused, a temporary tag's material dialog refusing an
        // empty material, a non-serialised count; approved against the expected quantity and
        // uploaded. On the NIPP Impress system the scanned register cylinders come with their
        // material from the cylinder register, one whose material is not followed up as ICC is
        // refused, a scanned material number is counted as that material (two more, 100010 and
        // 1000, are counted and deleted one after the other), and the upload carries the GasCode.
        [Fact]
        public void PlantInventoryIsCountedApprovedAndUploaded()
        {
            var screens = AtHome("tap Plant inventory", "pick spSearchLocation 2", "tap btnSearchLocationOk", "back", "tap btnSearchLocationOk",
                "type editQuantity x", "tap submitqty", "type editQuantity 5", "tap submitqty", "back", "type editQuantity 5", "tap submitqty",
                "scan HA000101", "scan HA000102", "scan HA000101", "press OK",
                "tap fabManualAdd", "type scanBarcodeEntryPIIcc HA000103", "type ConfirmBarcodeEntryPIIcc HA000103", "type materialNumEntry 100010",
                "tap submitManualPIIcc", "tap RegModelPopup_btnClose", "scan TT1234", "press Yes", "tap btnOk", "tap btnClose", "scan 100020",
                "tap btnApprove", "press Yes", "tap Synchronize");

            Assert.Contains("== SearchLocationActivity ==", screens[3]);
            Assert.Contains("The quantity must be greater than zero.", screens[5] + screens[6]);
            Assert.Contains("== PlantInventoryEnterQuantityActivity ==", screens[9]);
            Assert.Contains("== PlantInventoryMainActivity ==", screens[11]);
            Assert.Contains("This barcode has already been scanned.", screens[14]);
            Assert.Contains("materialNumErrTxt: TextView \"Please enter a valid ICC material number.\"", screens[20]);
            Assert.Contains("txtError: TextView \"This field is mandatory.\"", screens[24]);
            Assert.Contains("3 were counted but the expected quantity is 5.", screens[27]);
            Assert.Contains("== HomeActivity ==", screens[28]);
            var uploaded = Uploaded("_50_");
            Assert.Contains("Storageloc=\"E\"", uploaded);
            Assert.Contains("Serial=\"HA000102\"", uploaded);
            Assert.Contains("GasCode=\"100020\"", uploaded);

            using var impress = new JobsHost(data => File.AppendAllText(Path.Combine(data, "registers", "Product.csv"), "1000,,RG02,Pressure regulator small,0,0,0,1.0,1.0,1,PC,,,,0,,,0\n"));
            var logIn = new[] { "pick country_spinner 3" }.Concat(JobsHost.LogIn("PLANTOP1", "Filling!7", "1000").Skip(1)).ToArray();
            screens = impress.Launch(logIn.Concat(new[] { "tap Synchronize", "tap Plant inventory", "pick spSearchLocation 2", "tap btnSearchLocationOk", "type editQuantity 4", "tap submitqty",
                "scan HA008402", "scan HA006401", "scan HA000101", "press OK",
                "scan 100010", "scan 1000", "tap 1000 long", "tap btnDelete", "press Yes", "tap 100010 long", "tap btnDelete", "press Yes", "scan 100050", "tap btnApprove", "press Yes", "tap Synchronize" }).ToArray()).Skip(logIn.Length + 1).ToArray();

            Assert.Contains("tvInventoryGroupCount: TextView \"2\"", screens[7]);
            Assert.Contains("tvInventoryMaterialNumber: TextView \"100040\"", screens[7]);
            Assert.DoesNotContain("UNKNOWN", screens[7]);
            Assert.Contains("popupmsg: TextView \"Invalid ICC material number.\"", screens[8]);
            Assert.DoesNotContain("HA000101", screens[9]);
            Assert.DoesNotContain("100010", screens[17]);
            Assert.Contains("tvInventoryMaterialNumber: TextView \"100050\"", screens[18]);
            Assert.Contains("3 were counted but the expected quantity is 4.", screens[19]);
            Assert.Contains("== HomeActivity ==", screens[20]);
            uploaded = File.ReadAllText(Directory.GetFiles(Path.Combine(impress.StoreFolder, "transactions"), "*_50_*.xml").Single());
            Assert.Contains("Serial=\"HA008402\"", uploaded);
            Assert.Contains("Serial=\"HA006401\"", uploaded);
            Assert.Equal(2, uploaded.Split("GasCode=\"100040\"").Length - 1);
            Assert.DoesNotContain("HA000101", uploaded);
            Assert.Matches("<NonSerials>\\s*<Item [^>]*Qty=\"1\"[^>]*GasCode=\"100050\"", uploaded);
        }

        // A delivery number of the wrong length is refused; the right one is sent at once.
        [Fact]
        public void GoodsReceiptIsSent()
        {
            var screens = AtHome("tap Goods receipt", "type graBarcode 12345", "tap btnGotoContinue", "type graBarcode 8000012345", "tap btnGotoContinue",
                "back", "press Yes");

            Assert.Contains("The delivery number must have 10 characters.", screens[2]);
            Assert.Contains("Transactions uploaded successfully.", screens[4]);
            Assert.Contains("== HomeActivity ==", screens[6]);
            Assert.Contains("DeliveryNbr=\"8000012345\"", Uploaded("_2131_"));
            Assert.Empty(Directory.GetFiles(Path.Combine(host.AppFiles, "Transactions")));
        }

        // A scanned delivery number is sent as scanned; the next one, typed in after that upload,
        // is sent as typed.
        [Fact]
        public void GoodsReceiptTypedAfterAScanIsSentAsTyped()
        {
            var screens = AtHome("tap Goods receipt", "scan 8000012346", "tap btnGotoContinue", "type graBarcode 8000012347", "tap btnGotoContinue");

            Assert.Contains("Transactions uploaded successfully.", screens[2]);
            Assert.Contains("Transactions uploaded successfully.", screens[4]);
            var uploaded = Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2131_*.xml").Select(File.ReadAllText).ToArray();
            Assert.Contains("DelNbrScanned=\"True\"", uploaded.Single(u => u.Contains("DeliveryNbr=\"8000012346\"")));
            Assert.Contains("DelNbrScanned=\"False\"", uploaded.Single(u => u.Contains("DeliveryNbr=\"8000012347\"")));
        }

        // No type refused, a type chosen, nothing finalised, a barcode of the wrong length and a
        // keyed one of invalid characters refused, two cylinders moved (the duplicate refused), a
        // third deleted (the delete with none selected refused), leaving asked about, a fourth
        // scanned after back has left the selection of a row; the sync while the server is away
        // fails with the app's message and the list shows the movement still on the device with
        // its state; once the server is back, the next sync uploads it and the list is empty.
        [Fact]
        public void MaterialMovementIsRecordedAndUploaded()
        {
            var screens = AtHome("tap Material movement", "tap submitbutton", "press OK", "tap Free to maintenance", "tap submitbutton",
                "tap btnMoveMovementDtlsFinalize", "press OK", "scan QQ1", "press OK",
                "tap fab", "type barcodeEntry HA-00101", "tap saveBtn", "tap closeBtn",
                "scan HA000101", "scan HA000102", "scan HA000102", "press OK",
                "scan HA000103", "tap HA000103 long", "tap btnDelete", "press OK", "tap HA000103", "tap btnDelete", "press Yes",
                "back", "press No", "tap HA000101 long", "back", "scan HA000104", "tap btnMoveMovementDtlsFinalize",
                JobsHost.StopServer, "tap Synchronize", "tap View transactions", "back", JobsHost.StartServer, "tap Synchronize", "tap View transactions");

            Assert.Contains("Please select a material movement type.", screens[1]);
            Assert.Contains("== MaterialMovementDtlsActivity ==", screens[4]);
            Assert.Contains("No barcode has been scanned for the material movement.", screens[5]);
            Assert.Contains("popupmsg: TextView \"The barcode must have 8 or 10 characters.\"", screens[7]);
            Assert.Contains("barcodeErrTxt: TextView \"Invalid barcode scanned.\"", screens[11]);
            Assert.Contains("This barcode has already been scanned.", screens[15]);
            Assert.Contains("Please select a barcode to delete.", screens[19]);
            Assert.Contains("Do you want to delete the selected barcodes?", screens[22]);
            Assert.Contains("tvMaterialmovementDetails: TextView \"Units:2\"", screens[23]);
            Assert.DoesNotContain("HA000103", screens[23]);
            Assert.Contains("Do you want to quit the material movement?", screens[24]);
            Assert.Contains("tvMaterialmovementDetails: TextView \"Units:3\"", screens[28]);
            Assert.Contains("== HomeActivity ==", screens[29]);
            Assert.Contains("toast: Synchronisation failed.", screens[30]);
            Assert.Contains("lblTransactionType: TextView \"Material Movement\"", screens[31]);
            Assert.Contains("lblStatus: TextView \"Approved\"", screens[31]);
            Assert.Contains("toast: Synchronisation successful.", screens[33]);
            Assert.DoesNotContain("lblTransactionType", screens[34]);
            var uploaded = Uploaded("_100_");
            Assert.Contains("Storageloc=\"FREE_MAINT\"", uploaded);
            Assert.Contains("Serial=\"HA000101\"", uploaded);
            Assert.Contains("Serial=\"HA000102\"", uploaded);
            Assert.Contains("Serial=\"HA000104\"", uploaded);
            Assert.DoesNotContain("HA000103", uploaded);
        }

        // Loading: the shipment sub-menu, an empty shipment number refused, a shipment left without
        // saving back at its number, a temporary tag asked about (its material dialog refusing an
        // empty material), cylinders checked (the duplicate refused), a non-ICC material typed in (a
        // quantity of 0 refused with the controller's message), the shipment finalised and its
        // transaction written.
        [Fact]
        public void LoadIsCheckedAndFinalised()
        {
            var screens = AtHome("tap Loading", "tap Enter load", "tap btnSubmit", "type etShipmentNumber SH1002", "tap btnSubmit",
                "scan HA000103", "back", "press No", "tap btnSubmit", "scan TT1234", "press Yes", "tap ibtnMaterialAdd", "tap ibtnMaterialBack",
                "scan HA000101", "scan HA000102", "scan HA000101", "press OK", "pick elv_ShipmentControlProcessed 3", "tap fab_ManualAdd",
                "type editMaterialNumber 100010", "type editQuantity 0", "tap btnSubmit", "type editQuantity 3", "tap btnSubmit",
                "tap btn_Finalize", "press Yes", "tap Synchronize");

            Assert.Contains("Invalid shipment number.", screens[2]);
            Assert.Contains("Shipment Control - SH1002", screens[4]);
            Assert.Contains("== EnterShipmentNumberActivity ==", screens[7]);
            Assert.Contains("Barcode TT1234 is a temporary tag. Do you want to continue?", screens[9]);
            Assert.Contains("txtErrorMessage: TextView \"This field is mandatory.\"", screens[11]);
            Assert.Contains("This barcode has already been scanned.", screens[15]);
            Assert.Contains("txtQntyError: TextView \"The quantity must be greater than zero.\"", screens[21]);
            Assert.Contains("tvShipmentItemNumber: TextView \"100010\"", screens[23]);
            Assert.Contains("== HomeActivity ==", screens[25]);
            var uploaded = Uploaded("_80_");
            Assert.Contains("HA000101", uploaded);
            Assert.Contains("HA000102", uploaded);
            Assert.Contains("Qty=\"3\"", uploaded);
            Assert.Contains("GasCode=\"100010\"", uploaded);
        }

        /// <summary>The upload the server stand-in stored whose file name holds the marker (the transaction type).</summary>
        private string Uploaded(string marker)
        {
            var file = Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*.xml").Single(f => Path.GetFileName(f).Contains(marker));
            return File.ReadAllText(file);
        }
    }
}
