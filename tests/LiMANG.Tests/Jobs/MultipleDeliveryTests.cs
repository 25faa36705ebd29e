using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The multiple delivery job (the home menu's Shipment tile): the deliveries due on the device
    /// are processed one after another from the due list, driven at the launcher.
    /// </summary>
    public sealed class MultipleDeliveryTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // Trip 4711's three deliveries are downloaded; at the next start the due list shows them
        // (back from a delivery returns to it), finalising with nothing confirmed is refused with
        // the app's message, two deliveries are processed and submitted in one run (the first
        // one's note previewed; their notes kept as receipt images; the due list's ADR print finds
        // no ADR items on LiMA5), and the due list's upload button sends both.
        [Fact]
        public void TwoDeliveriesDueAreProcessedInOneRun()
        {
            host.Launch(JobsHost.LogIn().Concat(new[] { "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 4711", "tap btnContinue" }).ToArray());
            var screens = host.Launch(
                "type passwordInput Cylinder#1", "tap buttonLogin", "tap Shipment", "tap btnDDForward", "back", "tap btnDDForward", "tap btnFinalize", "press OK",
                "tap swConfirmation#1", "tap swConfirmation#2", "tap btnReturn", "type etActualQty#1 3", "tap swConfirmation#1",
                "tap btnFinalize", "tap btnPrintPreview", "back", "type finalise_tvReceiverName Uwe Krause", "tap finalise_signature", "tap finalise_btnSubmit",
                "tap btnDDForward", "tap swConfirmation#1", "tap btnReturn", "type etActualQty#1 1", "tap swConfirmation#1",
                "tap btnFinalize", "type finalise_tvReceiverName Jens Hansen", "tap finalise_signature", "tap finalise_btnSubmit",
                "tap menu_DD_Print_ADR", "press OK", "tap btnRight");

            Assert.Contains("tvSubtitle: TextView \"Deliveries: 3\"", screens[3]);
            Assert.Contains("deliveryNumber: TextView \"0080001003\"", screens[3]);
            Assert.Contains("delivery_number: TextView \"0080001001\"", screens[4]);
            Assert.Contains("== DeliveryDueListActivity ==", screens[5]);
            Assert.Contains("There is no material in the delivery.", screens[7]);
            Assert.Contains("PreviewWebView: WebView \"DELIVERY NOTE\\nDelivery: 0080001001", screens[15]);
            Assert.Contains("finalise_btnSubmit", screens[16]);
            Assert.Contains("== DeliveryDueListActivity ==", screens[19]);
            Assert.Contains("delivery_number: TextView \"0080001002\"", screens[20]);
            Assert.Contains("The delivery has no ADR items.", screens[29]);
            Assert.Contains("toast: The deliveries have been uploaded.", screens[31]);

            var uploaded = Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*.xml").Select(File.ReadAllText).OrderBy(text => text).ToArray();
            Assert.Equal(2, uploaded.Length);
            Assert.Contains("DeliveryNbr=\"0080001001\"", uploaded[0]);
            Assert.Contains("<Returns Qty=\"3.000\">", uploaded[0]);
            Assert.Contains("DeliveryNbr=\"0080001002\"", uploaded[1]);
            Assert.Contains("<Returns Qty=\"1.000\">", uploaded[1]);
            // On LiMA5 each delivery's note is rendered into its receipt image (not offered to the
            // printer: that is the Impress backend's) and uploaded with it.
            Assert.Single(Directory.GetFiles(Path.Combine(host.StoreFolder, "images"), "*_0080001001.png"));
            Assert.Single(Directory.GetFiles(Path.Combine(host.StoreFolder, "images"), "*_0080001002.png"));
        }
    }
}
