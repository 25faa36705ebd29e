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

        // An unknown trip number shows the app's message and the driver goes on; trip 7500 is
        // downloaded as a paperless (RSP) trip with its deliveries' planned items, a delivery's
        // details are opened from the preview and from the schedule, the trip is started and
        // scheduled, and the delivery chosen on the schedule starts as a paperless delivery of its
        // number with its planned quantities.
        [Fact]
        public void APaperlessTripIsPreviewedWithDeliveryDetailsStartedAndScheduled()
        {
            var screens = host.Launch(JobsHost.LogIn("DRIVER3", "Signpad#3").Concat(new[]
            {
                "tap Paperless delivery",
                "type txtTripNumber 9999", "tap btnContinue",
                "type txtTripNumber 7500", "tap btnContinue",
                "tap ibtnInfoIndicatorBtn#2", "tap btnTripDeliveryDetailsBack",
                "tap btnTripPreviewContinue", "press Yes",
                "tap custInfo#1", "tap btnTripDeliveryDetailsBack",
                "tap 0080007511", "tap startDelivery", "tap btnEnterRefContinue", "tap btn_next"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== EnterTripNumber ==", screens[0]);
            Assert.Matches("lblErrorMsg: TextView \"[^\"]+\"", screens[2]);
            Assert.Contains("tvListPreviewDeliveryNo: TextView \"0080007511\"", screens[4]);
            Assert.Contains("== TripDeliveryDetails ==", screens[5]);
            Assert.Contains("materialNumber: TextView \"100020\"", screens[5]);
            Assert.Contains("tvSupplyCounter: TextView \"0/3\"", screens[5]);
            Assert.Contains("== TripPreview ==", screens[6]);
            Assert.Contains("ButtonYes", screens[7]);
            Assert.Contains("== SchduleTripActivity ==", screens[8]);
            Assert.Contains("txt_delivery: TextView \"Deliveries: 2\"", screens[8]);
            Assert.Contains("tvSupplyCounter: TextView \"0/5\"", screens[9]);
            Assert.Contains("tvReturnCounter: TextView \"0/3\"", screens[9]);
            Assert.Contains("== SchduleTripActivity ==", screens[10]);
            Assert.Contains("edit_enterrefnumview_refNumValue: EditText \"0080007511\"", screens[12]);
            Assert.Contains("et_quanSupply: EditText \"3\"", screens[13]);
            Assert.Contains("== DirectDeliveryMainActivity ==", screens[14]);

            using var db = new SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from Trip where shipment_number = ? and status = 'P' and is_rsp_trip = 1", "0000007500"));
            Assert.Equal(3, db.ExecuteScalar<int>("select count(*) from DeliveryItemPlanned p join Delivery d on d.id = p.delivery_id where d.delivery_number = ?", "0080007510"));
        }
    }
}
