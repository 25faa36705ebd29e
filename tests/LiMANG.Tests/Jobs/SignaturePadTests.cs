using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The mobile signature pad job, driven at the launcher from the home menu's Signature
    /// pad tile of a driver logged in on a new device.
    /// </summary>
    public sealed class SignaturePadTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // A delivery number of the wrong length shows the app's message and the driver goes on; a
        // right one leads to the signature; a missing signer name shows the app's message; the
        // receipt layout is chosen from the server's layouts; the signed receipt is stored and
        // reaches the server at the next synchronisation.
        [Fact]
        public void ASignedDeliveryReceiptReachesTheServer()
        {
            var screens = host.Launch(JobsHost.LogIn("DRIVER3", "Signpad#3").Concat(new[]
            {
                "tap Signature pad",
                "type edit_enterrefnumview_deliveryNumValue 12A", "tap btnContinue",
                "type edit_enterrefnumview_deliveryNumValue 0080007501", "tap btnContinue",
                "tap btnOk", "press OK",
                "tap selectPrintlayout", "pick adr_recycler_view 0", "tap btnSubmit",
                "type edit_signaturepad_signerName Uwe Krause", "tap signatureView", "tap btnOk",
                "tap Synchronize"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== SignaturePadEnterDeliveryNumberActivity ==", screens[0]);
            Assert.Matches("lblErrorMsg: TextView \"[^\"]+\"", screens[2]);
            Assert.Contains("== SignaturePadCaptureSignatureActivity ==", screens[4]);
            Assert.Contains("popupmsg", screens[5]);
            Assert.Contains("ADRLanguageText: TextView \"SignaturePadReceipt\"", screens[7]);
            Assert.Contains("== HomeActivity ==", screens[13]);

            var receipt = Assert.Single(Directory.GetFiles(Path.Combine(host.StoreFolder, "images"), "*_0080007501.png"));
            Assert.Equal(0x89, File.ReadAllBytes(receipt)[0]);
        }

        // After the receipt layout is chosen, going back from the signature leads to the delivery
        // number entry, and back from there to the home menu.
        [Fact]
        public void BackFromTheSignatureAfterTheLayoutLeadsToTheDeliveryNumber()
        {
            var screens = host.Launch(JobsHost.LogIn("DRIVER3", "Signpad#3").Concat(new[]
            {
                "tap Signature pad",
                "type edit_enterrefnumview_deliveryNumValue 0080007501", "tap btnContinue",
                "tap selectPrintlayout", "pick adr_recycler_view 0", "tap btnSubmit",
                "back", "back"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== SignaturePadCaptureSignatureActivity ==", screens[5]);
            Assert.Contains("== SignaturePadEnterDeliveryNumberActivity ==", screens[6]);
            Assert.Contains("== HomeActivity ==", screens[7]);
        }
    }
}
