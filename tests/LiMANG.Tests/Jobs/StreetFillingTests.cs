using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The street filling job, driven at the launcher as a plant operator does it, against the
    /// backend stand-in.
    /// </summary>
    public sealed class StreetFillingTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // An empty delivery number and finalising with no items are refused with the app's
        // messages; the layout is selected in the screen's drawer, two tanks are filled and listed
        // (a quantity that is no number is refused with the app's message), a third one is listed
        // and deleted again (held, checked, deleted),
        // and the delivery is printed by the printer chosen in the home screen's printer
        // configuration and uploaded with its tanks at the synchronisation.
        [Fact]
        public void APlantOperatorFillsTanksForADelivery()
        {
            var logIn = JobsHost.LogIn("PLANTOP1", "Filling!7", "1000").Concat(JobsHost.ChoosePrinter(1, "00:22:58:01:77:02")).ToArray();
            var screens = host.Launch(logIn.Concat(new[]
            {
                "tap Street filling", "tap button_continue_stp", "press OK",
                "type textbox_delivery_number 7702000001", "tap button_continue_stp", "tap btn_Finalize", "press OK",
                "tap menu_deliveryno", "pick adr_recycler_view 0", "tap btnSubmit",
                "tap fab", "type txtTankId TK770201", "type txtMaterial 100010", "type txtQuantityScanned 2", "tap saveButton",
                "tap fab", "type txtTankId TK770202", "type txtMaterial 100020", "type txtQuantityScanned 3..5", "tap saveButton", "type txtQuantityScanned 3", "tap saveButton",
                "tap fab", "type txtTankId TK770203", "type txtMaterial 100010", "type txtQuantityScanned 1", "tap saveButton",
                "tap StreetFilling_Lbl_TankId#3 long", "tap chkDelete#3", "tap btnDelete", "press Yes",
                "tap btn_Finalize", "press Yes", "tap Synchronize"
            }).ToArray()).Skip(logIn.Length + 1).ToArray();

            Assert.Contains("The delivery number must have 10 characters.", screens[1]);
            Assert.Contains("== ProcessingActivity ==", screens[4]);
            Assert.Contains("There are no items.", screens[5]);
            Assert.Contains("ADRLanguageText: TextView \"StreetFilling\"", screens[7]);
            Assert.Contains("errorQuantity: TextView \"Invalid quantity.\"", screens[19]);
            Assert.Contains("StreetFilling_Lbl_TankId: TextView \"TK770202\"", screens[21]);
            Assert.Contains("Do you want to delete the selected barcodes?", screens[29]);
            Assert.DoesNotContain("TK770203", screens[30]);
            Assert.Contains("Do you want to print the document?", screens[31]);
            Assert.Contains("== HomeActivity ==", screens[32]);
            Assert.Matches("Delivery: 7702000001 .*\n.*\n.*Tank: TK770201 +Material: 100010 +Quantity: 2.*\n.*Tank: TK770202 +Material: 100020 +Quantity: 3.*\n.*Items: 2", host.BluetoothPrinted("00:22:58:01:77:02"));
            var upload = File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2132_*.xml").Single());
            Assert.Contains("DeliveryNbr=\"7702000001\"", upload);
            Assert.Contains("Qty=\"3\"", upload);
            Assert.Contains("TankId=\"TK770202\"", upload);
            Assert.Contains("GasCode=\"100020\"", upload);
        }
    }
}
