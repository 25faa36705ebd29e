using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// Issue 12's paperless delivery job, driven at the launcher from the home menu's Paperless
    /// delivery tile of a driver logged in on a new device.
    /// </summary>
    public sealed class PaperlessDeliveryTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // An unknown trip number shows the app's message and the driver goes on; trip 4711 is
        // downloaded as a paperless (RSP) trip, previewed, started and scheduled.
        [Fact]
        public void APaperlessTripIsDownloadedPreviewedStartedAndScheduled()
        {
            var screens = host.Launch(JobsHost.LogIn("DRIVER3", "Signpad#3").Concat(new[]
            {
                "tap Paperless delivery",
                "type txtTripNumber 9999", "tap btnContinue",
                "type txtTripNumber 4711", "tap btnContinue",
                "tap btnTripPreviewContinue", "press Yes"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== EnterTripNumber ==", screens[0]);
            Assert.Matches("lblErrorMsg: TextView \"[^\"]+\"", screens[2]);
            Assert.Contains("== TripPreview ==", screens[4]);
            Assert.Contains("ButtonYes", screens[5]);
            Assert.Contains("== SchduleTripActivity ==", screens[6]);

            using var db = new SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from Trip where shipment_number = ? and status = 'P' and is_rsp_trip = 1", "0000004711"));
        }
    }
}
