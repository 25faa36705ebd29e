using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// Issue 12's manage trip job, driven at the launcher from the home menu of a driver logged in
    /// on a new device: the Trips folder, a trip downloaded by its number from the server stand-in.
    /// </summary>
    public sealed class ManageTripTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // An unknown trip number shows the app's message and the driver goes on; trip 4711 of the
        // server's data is downloaded with its deliveries, listed, opened (memos, preview), started
        // with its vehicle and begin odometer, and its first delivery opens for processing.
        [Fact]
        public void ATripDownloadedByNumberIsStartedWithItsBeginOdometer()
        {
            var screens = host.Launch(JobsHost.LogIn().Concat(new[]
            {
                "pick Gridview 0", "pick myGrid 1",
                "type txtTripNumber 9999", "tap btnContinue",
                "type txtTripNumber 4711", "tap btnContinue",
                "pick listTrips 0", "tap btnContinue", "tap btnTripPreviewContinue", "press Yes",
                "tap btnVehicleSubmit", "type edtBarometer 12345", "type edtReconfirmOdometer 12345", "tap btnPageSubmit", "tap startDelivery"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== SubMenuActivity ==", screens[0]);
            Assert.Contains("== EnterTripNumber ==", screens[1]);
            Assert.Matches("lblErrorMsg: TextView \"[^\"]+\"", screens[3]);
            Assert.Contains("txtshipmentnumber: TextView \"4711\"", screens[5]);
            Assert.Contains("== TripMemoView ==", screens[6]);
            Assert.Contains("== TripPreview ==", screens[7]);
            Assert.Contains("== SelectVehicleActivity ==", screens[9]);
            Assert.Contains("== BeginEndOdometer ==", screens[10]);
            Assert.Contains("txtTripNumber: TextView \"Trip 4711\"", screens[13]);
            Assert.Contains("txt_delivery: TextView \"Deliveries: 3\"", screens[13]);
            Assert.Contains("== TripDeliveryProcessing ==", screens[14]);
            Assert.Contains("delivery_number: TextView \"0080001001\"", screens[14]);

            using var db = new SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from Trip where shipment_number = ? and status = 'P' and odometer_start = 12345", "0000004711"));
            Assert.Equal(3, db.ExecuteScalar<int>("select count(*) from Delivery d join Trip t on d.trip_id = t.id where t.shipment_number = ?", "0000004711"));
        }
    }
}
