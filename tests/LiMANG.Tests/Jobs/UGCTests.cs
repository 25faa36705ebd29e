using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The UGC job, driven at the launcher from the home menu of a plant operator logged in
    /// on a new device.
    /// </summary>
    public sealed class UGCTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // A barcode of the wrong length shows the app's message; a keyed barcode, confirmed by
        // entering it again (a different one is refused with the app's message), arrives in the server stand-in's store and the screen returns home.
        [Fact]
        public void ConfirmedBarcodeIsUploadedToTheServer()
        {
            var login = JobsHost.LogIn("PLANTOP1", "Filling!7", "1000");
            var screens = host.Launch(login.Concat(new[] {
                "tap UGC", "type tan_write_off_ugc_txtEnterUGCBarcode 12", "tap tan_write_btnContinue",
                "type tan_write_off_ugc_txtEnterUGCBarcode HA000103", "tap tan_write_btnContinue",
                "type tan_write_off_ugc_txtEnterUGCBarcode HA000104", "tap tan_write_btnContinue",
                "type tan_write_off_ugc_txtEnterUGCBarcode HA000103", "tap tan_write_btnContinue", "press OK" }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("toast: The barcode must have 8 or 10 characters.", screens[2]);
            Assert.Contains("Please rescan the barcode", screens[4]);
            Assert.Contains("errMsgBarcode: TextView \"The barcodes do not match.\"", screens[6]);
            Assert.Contains("== HomeActivity ==", screens[9]);
            var upload = Directory.GetFiles(Path.Combine(host.StoreFolder, "ugc")).Single();
            Assert.Contains("UserId=\"PLANTOP1\"", File.ReadAllText(upload));
            Assert.Contains("Barcode=\"HA000103\"", File.ReadAllText(upload));
        }
    }
}
