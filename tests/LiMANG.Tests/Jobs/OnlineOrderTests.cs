using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The online order job (the home menu's Online order tile): the order's deliveries are
    /// downloaded from the backend stand-in into the due list and delivered from there, driven at
    /// the launcher.
    /// </summary>
    public sealed class OnlineOrderTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // An empty and an unknown order number get the app's messages; order 0068000001 brings its
        // two deliveries into the due list; the first is delivered with a changed quantity, signed
        // and submitted, and the due list's upload button sends it with the quantities entered.
        [Fact]
        public void ADriverDownloadsAnOrderAndDeliversItsMaterials()
        {
            var login = JobsHost.LogIn();
            var screens = host.Launch(login.Concat(new[]
            {
                "tap Online order", "tap btnDownload", "type etDownloadNumber 0068000009", "tap btnDownload",
                "type etDownloadNumber 0068000001", "tap btnDownload", "press OK",
                "tap btnDDForward", "type etActualQty#1 3", "tap swConfirmation#1", "tap swConfirmation#2",
                "tap btnReturn", "type etActualQty#1 2", "tap swConfirmation#1",
                "tap btnFinalize", "type finalise_tvReceiverName Maria Lindner", "tap finalise_signature", "tap finalise_btnSubmit",
                "tap btnRight"
            }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("== DeliveryDownload ==", screens[0]);
            Assert.Contains("The deliveries could not be processed.", screens[1]);
            Assert.Contains("Download of the delivery failed.", screens[3]);
            Assert.Contains("2 deliveries downloaded.", screens[5]);
            Assert.Contains("tvSubtitle: TextView \"Deliveries: 2\"", screens[6]);
            Assert.Contains("deliveryNumber: TextView \"0080680002\"", screens[6]);
            Assert.Contains("delivery_number: TextView \"0080680001\"", screens[7]);
            Assert.Contains("== DeliveryDueListActivity ==", screens[17]);
            Assert.Contains("toast: The deliveries have been uploaded.", screens[18]);

            var upload = File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2123_*.xml").Single());
            Assert.Contains("DeliveryNbr=\"0080680001\"", upload);
            Assert.Matches("<Ships Qty=\"4.000\">[\\s\\S]*Qty=\"3.000\" GasCode=\"100020\"[\\s\\S]*Qty=\"1.000\" GasCode=\"100040\"", upload);
            Assert.Matches("<Returns Qty=\"2.000\">[\\s\\S]*Qty=\"2.000\" GasCode=\"100020\"", upload);
        }

        // A menu's delivery order tile for orders downloads the order's deliveries as the Online
        // order tile does.
        [Fact]
        public void TheDeliveryOrderTileForOrdersDownloadsTheOrder()
        {
            using var orders = new JobsHost(data => File.WriteAllText(Path.Combine(data, "menus.xml"), File.ReadAllText(Path.Combine(data, "menus.xml"))
                .Replace("<Item Label=\"Shipment\"", "<Item Label=\"Order delivery\" Image=\"14\" Flow=\"GetDeliveryOrderFlowCtrl\" Param=\"Option=Order\" />\n    <Item Label=\"Shipment\"")));
            var login = JobsHost.LogIn();
            var screens = orders.Launch(login.Concat(new[] { "tap Order delivery", "type etDownloadNumber 0068000001", "tap btnDownload" }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("2 deliveries downloaded.", screens[2]);
        }
    }
}
