using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The customer inventory (customer blind audit) job, driven at the launcher from the
    /// home menu of a plant operator logged in on a new device.
    /// </summary>
    public sealed class CustomerInventoryTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost(data => File.WriteAllText(Path.Combine(data, "printerlayouts.xml"), File.ReadAllText(Path.Combine(data, "printerlayouts.xml"))
            .Replace("Cylinders counted: {$TotalIccQty}\n", "Cylinders counted: {$TotalIccQty}\nContact: {$ContactName}\n")));

        public void Dispose()
        {
            host.Dispose();
        }

        // No customer number, no material, a quantity that is not a number for a cylinder without
        // serial and an unknown barcode show the app's messages; an unknown material typed in is
        // asked about and taken (a tap on its quantity looks up its type); the
        // typed customer's scanned cylinders are counted, the finalised audit's note is printed on
        // the printer chosen in the printer configuration of the home screen's drawer (a Bluetooth
        // printer: its bytes under device/bluetooth) with the contact typed after the preview, and
        // the audit arrives in the server stand-in's store at the synchronisation.
        [Fact]
        public void FinalisedAuditIsPrintedAndUploaded()
        {
            var login = JobsHost.LogIn("PLANTOP1", "Filling!7", "1000").Concat(JobsHost.ChoosePrinter(0, "00:11:22:33:44:78")).ToArray();
            var screens = host.Launch(login.Concat(new[] { "tap Customer inventory", "tap btnContinue",
                "type txtCustomerNumber C-10001", "type txtCustomerName Metallbau Krause GmbH", "type txtCustomerAddress Billstrasse 88", "type txtPostalCode 20539", "tap btnContinue",
                "pick exp_detailed_info_list 2", "tap fabAdd", "type txtSerialNo UNKNOWN", "type txtMaterialNo 730010", "type txtQuantity 2x", "tap btnCreateMaterial", "tap btnCloseDialog",
                "pick exp_detailed_info_list 3", "tap fabAdd", "tap btnCreateMaterial", "type txtMaterialNo 999999", "type txtQuantity 1", "tap btnCreateMaterial", "press Yes", "tap tvICCBarcodesMaterialQty",
                "scan HA000101", "scan HA000102", "scan XX999", "tap imgBtnContinue", "tap btnPrint", "back", "type txtContactName Anna Berg", "tap btnFinalize", "press No", "tap Synchronize" }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("Please enter the customer number.", screens[1]);
            Assert.Contains("== ProcessingGen5Audit ==", screens[6]);
            Assert.Contains("errQuantity: TextView \"Invalid quantity.\"", screens[12]);
            Assert.Contains("errorMaterialNumber: TextView \"This field is mandatory.\"", screens[16]);
            Assert.Contains("The material is unknown. Do you want to accept it anyway?", screens[19]);
            Assert.Contains("Non-ICC materials1", screens[20]);
            Assert.DoesNotContain("the app threw", screens[21]);
            Assert.Contains("toast: The barcode must have 8 or 10 characters.", screens[24]);
            Assert.Contains("txtCustomerNumber: TextView \"C-10001\"", screens[25]);
            Assert.Contains("PreviewWebView: WebView \"CUSTOMER INVENTORY\\nCustomer: C-10001 Metallbau Krause GmbH", screens[26]);
            Assert.Contains("== FinalizeAudit ==", screens[27]);
            Assert.Contains("Do you want to print another copy?", screens[29]);
            Assert.Contains("== HomeActivity ==", screens[30]);
            var note = host.BluetoothPrinted("00:11:22:33:44:78");
            Assert.Contains("Customer: C-10001 Metallbau Krause GmbH", note);
            Assert.Contains("Cylinders counted: 2", note);
            Assert.Contains("Contact: Anna Berg", note);
            var upload = File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_54_*.xml").Single());
            Assert.Contains("CustomerNumber=\"C-10001\"", upload);
            Assert.Contains("Serial=\"HA000101\"", upload);
            Assert.Contains("Serial=\"HA000102\"", upload);
        }

        // On the NIPP Intouch system a driver's scanned cylinders are counted, a register cylinder
        // with its material from the synchronised cylinder register, one the register does not
        // know as UNKNOWN (a second scan of one is refused with the controller's message); a held
        // row shows the delete button and the deleted cylinder leaves the list; back to the
        // customer and quantity screens and submitted again, the counted cylinders are shown
        // again, a scanned register material number is counted as a non-ICC material (two more,
        // 100010 and 620010, are counted and deleted one after the other), the count below the
        // stack quantity is confirmed, and the approved audit arrives in the store at the
        // synchronisation without the deleted cylinder. On the NIPP Impress system the scanned
        // register cylinders come with their material from the cylinder register, one whose
        // material is not followed up as ICC is refused, a scanned register material number is
        // counted as a non-ICC material (deleted and counted again, it is uploaded once), and the
        // upload carries the GasCodes.
        [Fact]
        public void NippAuditCountsScansAndIsUploaded()
        {
            var login = new[] { "pick country_spinner 2" }.Concat(JobsHost.LogIn().Skip(1)).ToArray();
            var screens = host.Launch(login.Concat(new[] { "tap Customer inventory", "type txtCustomerNumber C-10001", "tap btnSubmit", "type txtStackQuantity 4", "tap btnSubmit",
                "scan HA000101", "scan HA000101", "scan HA000102", "scan HA000199", "tap HA000102 long", "tap deleteButton", "press Yes",
                "back", "back", "tap btnSubmit", "tap btnSubmit", "scan 100050", "scan 100010", "scan 620010", "tap 100010 long", "tap deleteButton", "press Yes",
                "tap 620010 long", "tap deleteButton", "press Yes", "tap ib_Approve", "press Yes", "tap Synchronize" }).ToArray()).Skip(login.Length + 1).ToArray();

            const string registerCylinder = "tvInventoryMaterialNumber: TextView \"100010\"\n      tvInventoryMaterialDescription: TextView \"Oxygen industrial 50L\"\n      tvInventoryItemValue: TextView \"HA000101\"";
            const string unknownCylinder = "tvInventoryMaterialNumber: TextView \"UNKNOWN\"\n      tvInventoryMaterialDescription: TextView \"\"\n      tvInventoryItemValue: TextView \"HA000199\"";
            Assert.Contains("== ProcessingNippAudit ==", screens[4]);
            Assert.Contains(registerCylinder, screens[5]);
            Assert.Contains("toast: This barcode has already been scanned.", screens[6]);
            Assert.Contains("tvInventoryMaterialNumber: TextView \"100010\"\n      tvInventoryMaterialDescription: TextView \"Oxygen industrial 50L\"\n      tvInventoryItemValue: TextView \"HA000102\"", screens[7]);
            Assert.Contains(unknownCylinder, screens[8]);
            Assert.Contains("deleteButton: ImageButton", screens[9]);
            Assert.Contains("Do you want to delete the selected item?", screens[10]);
            Assert.Contains("tvInventoryGroupCount: TextView \"2\"", screens[11]);
            Assert.DoesNotContain("HA000102", screens[11]);
            Assert.Contains("== EnterCustomerNumber ==", screens[13]);
            Assert.Contains("header_label: TextView \"NIPP Processing\"", screens[15]);
            Assert.Contains(registerCylinder, screens[15]);
            Assert.Contains(unknownCylinder, screens[15]);
            Assert.Contains("tvInventoryMaterialNumber: TextView \"100050\"", screens[16]);
            Assert.DoesNotContain("620010", screens[24]);
            Assert.Contains("3 were counted but the expected quantity is 4.", screens[25]);
            Assert.Contains("== HomeActivity ==", screens[26]);
            var upload = File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_51_*.xml").Single());
            Assert.Contains("Loccustcode=\"C-10001\"", upload);
            Assert.Contains("Serial=\"HA000101\" ", upload);
            Assert.Contains("GasCode=\"100010\"", upload);
            Assert.Contains("Serial=\"HA000199\"", upload);
            Assert.DoesNotContain("HA000102", upload);
            Assert.Contains("GasCode=\"100050\"", upload);

            using var impress = new JobsHost();
            login = new[] { "pick country_spinner 3" }.Concat(JobsHost.LogIn().Skip(1)).ToArray();
            screens = impress.Launch(login.Concat(new[] { "tap Synchronize", "tap Customer inventory", "type txtCustomerNumber C-10001", "tap btnSubmit", "type txtStackQuantity 4", "tap btnSubmit",
                "scan HA008402", "scan HA006401", "scan HA000101", "press OK", "scan 100050", "tap 100050 long", "tap deleteButton", "press Yes", "scan 100050", "tap ib_Approve", "press Yes", "tap Synchronize" }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("tvInventoryMaterialNumber: TextView \"100040\"\n      tvInventoryMaterialDescription: TextView \"Acetylene 40L\"\n      tvInventoryItemValue: TextView \"HA008402\"", screens[6]);
            Assert.Contains("tvInventoryMaterialNumber: TextView \"100040\"\n      tvInventoryMaterialDescription: TextView \"Acetylene 40L\"\n      tvInventoryItemValue: TextView \"HA006401\"", screens[7]);
            Assert.Contains("popupmsg: TextView \"Invalid ICC material number.\"", screens[8]);
            Assert.DoesNotContain("HA000101", screens[9]);
            Assert.Contains("tvInventoryMaterialNumber: TextView \"100050\"", screens[10]);
            Assert.DoesNotContain("100050", screens[13]);
            Assert.Contains("tvInventoryMaterialNumber: TextView \"100050\"", screens[14]);
            Assert.Contains("3 were counted but the expected quantity is 4.", screens[15]);
            Assert.Contains("== HomeActivity ==", screens[16]);
            upload = File.ReadAllText(Directory.GetFiles(Path.Combine(impress.StoreFolder, "transactions"), "*_51_*.xml").Single());
            Assert.Contains("Serial=\"HA008402\"", upload);
            Assert.Contains("Serial=\"HA006401\"", upload);
            Assert.Equal(2, upload.Split("GasCode=\"100040\"").Length - 1);
            Assert.DoesNotContain("HA000101", upload);
            Assert.Equal(1, upload.Split("GasCode=\"100050\"").Length - 1);
        }
    }
}
