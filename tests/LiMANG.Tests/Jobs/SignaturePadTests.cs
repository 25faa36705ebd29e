using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// Issue 12's mobile signature pad job, driven at the launcher from the home menu's Signature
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
        // signed delivery is marked delivered.
        [Fact]
        public void ADeliveryNumberIsCheckedAndTheSignedDeliveryIsMarkedDelivered()
        {
            var screens = host.Launch(JobsHost.LogIn("DRIVER3", "Signpad#3").Concat(new[]
            {
                "tap Signature pad",
                "type edit_enterrefnumview_deliveryNumValue 12A", "tap btnContinue",
                "type edit_enterrefnumview_deliveryNumValue 0080001001", "tap btnContinue",
                "tap btnOk", "press OK",
                "type edit_signaturepad_signerName Uwe Krause", "tap signatureView", "tap btnOk"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== SignaturePadEnterDeliveryNumberActivity ==", screens[0]);
            Assert.Matches("lblErrorMsg: TextView \"[^\"]+\"", screens[2]);
            Assert.Contains("== SignaturePadCaptureSignatureActivity ==", screens[4]);
            Assert.Contains("popupmsg", screens[5]);

            using var db = new SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal("D", db.ExecuteScalar<string>("select delivery_status from Delivery where delivery_number = ?", "0080001001"));
        }
    }
}
