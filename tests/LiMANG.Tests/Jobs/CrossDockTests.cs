using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The cross dock job, driven at the launcher from the home menu of a plant operator
    /// logged in on a new device.
    /// </summary>
    public sealed class CrossDockTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // Scanned cylinders are loaded on the cross-dock delivery, a barcode of the wrong length
        // and a temporary tag given a material that is no ICC material show the app's messages;
        // the synchronisation with SAP sends the scanned barcodes to the server, resolves their
        // materials and ends the scanning; the TDG report is printed on the printer chosen in the
        // printer configuration, and the screens return to processing and, on leaving, to the home
        // menu.
        [Fact]
        public void ScannedCylindersAreResolvedBySapAndTheReportIsPrinted()
        {
            var login = JobsHost.LogIn("PLANTOP1", "Filling!7", "1000").Concat(JobsHost.ChoosePrinter(0, "00:11:22:33:44:78")).ToArray();
            var screens = host.Launch(login.Concat(new[] {
                "tap Cross dock", "scan HA000101", "scan HA000102", "scan XX999",
                "scan TT7801", "press Yes", "type txtMaterialNumber 100010", "tap btnSubmit", "tap btnClose",
                "tap btnContinue", "press Yes", "tap btnContinue", "tap btnPrint", "back", "back", "press Yes", "press Yes" }).ToArray()).Skip(login.Length + 1).ToArray();

            Assert.Contains("Loaded items: 2", screens[2]);
            Assert.Contains("toast: The barcode must have 8 or 10 characters.", screens[3]);
            Assert.Contains("Temporary tag 'TT7801' is already used.", screens[4]);
            Assert.Contains("errorMaterialNumber: TextView \"Please enter a valid ICC material number.\"", screens[7]);
            Assert.Contains("Do you want to get the TDG information from SAP?", screens[9]);
            Assert.DoesNotContain("btnScan", screens[10]);
            Assert.Equal(2, screens[10].Split("tvCrossDockItemDescription: TextView \"100010\"").Length - 1);
            var request = File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "serialmaterial"), "*_X-PLANTOP1-1000.xml").Single());
            Assert.Contains("\"HA000101\"", request);
            Assert.Contains("\"HA000102\"", request);
            Assert.Contains("== PreviewNoteActivity ==", screens[11]);
            Assert.Contains("PreviewWebView: WebView \"TDG REPORT", screens[11]);
            Assert.Contains("TDG REPORT", host.BluetoothPrinted("00:11:22:33:44:78"));
            Assert.Contains("== CrossDockProcessingActivity ==", screens[13]);
            Assert.Contains("== HomeActivity ==", screens[16]);
        }
    }
}
