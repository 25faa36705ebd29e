using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The unplanned complaint job, started from the trip schedule's drawer as a driver does it at
    /// the launcher, against the backend stand-in's trip.
    /// </summary>
    public sealed class ComplaintsTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // A complaint without a contact name and an unknown material are refused with the app's
        // messages; two items with their complaint codes are finalised with the customer's
        // signature; the finalised complaint is uploaded with its contact, items and complaint codes,
        // and the uploaded delivery is removed from the device.
        [Fact]
        public void ADriverRecordsAnUnplannedComplaintOfTheTripsCustomer()
        {
            var screens = host.Launch(JobsHost.LogIn().Concat(new[]
            {
                "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 4711", "tap btnContinue", "pick listTrips 0", "tap btnContinue",
                "tap btnTripPreviewContinue", "press Yes", "tap btnVehicleSubmit", "type edtBarometer 12345", "type edtReconfirmOdometer 12345", "tap btnPageSubmit",
                "tap Complaint", "tap btnComplaintNext",
                "type etComplaintEntry1 Eva Krause", "type etComplaintEntry2 040123456", "type etComplaintEntry3 Valve leaking", "tap btnComplaintNext",
                "type etComplaintEntry1 999999", "tap btnComplaintAdd",
                "type etComplaintEntry1 100010", "type etComplaintEntry2 2", "pick spComplaintCode 2", "tap btnComplaintAdd",
                "type etComplaintEntry1 100020", "type etComplaintEntry2 1", "pick spComplaintCode 3", "tap btnComplaintAdd",
                "tap btnComplaintNext", "tap btnComplaintAdd", "tap complaintSignaturePad", "tap btnComplaintNext", "screen", "tap startDelivery", "tap btnPrintPreview", "back"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== InitiateUnplannedComplaintActivity ==", screens[12]);
            Assert.Contains("Please enter the contact name.", screens[13]);
            Assert.Contains("== UnplannedComplaintsProcessingActivity ==", screens[17]);
            Assert.Contains("Invalid material number.", screens[19]);
            Assert.Contains("100020  1  Nitrogen 50L 200bar  12", screens[27]);
            Assert.Contains("== UnplannedComplaintFinalizeActivity ==", screens[28]);
            Assert.Contains("== UnplannedComplaintCustSignatureActivity ==", screens[29]);
            Assert.Contains("== SchduleTripActivity ==", screens[31]);
            Assert.Contains("PreviewWebView: WebView \"TDG REPORT\\nDriver: Hans Becker", screens[34]);
            Assert.Contains("== TripDeliveryProcessing ==", screens[35]);

            var upload = XDocument.Load(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2123_*.xml").Single());
            var header = upload.Descendants("DeliveryHeader").Single();
            Assert.Equal("Eva Krause 040123456 3 100010:2:11 100020:1:12", string.Join(" ", new[] { (string)header.Attribute("ContactPerson"), (string)header.Attribute("ContactPhone"), (string)header.Attribute("TotalReturned") }
                .Concat(header.Descendants("DeliveryItem").Select(item => item.Attribute("MaterialCode").Value + ":" + item.Attribute("Quantity").Value + ":" + item.Attribute("ComplaintReason").Value))));

            var database = Directory.GetFiles(host.AppFiles, "ng_global.db", SearchOption.AllDirectories).Single();
            using var connection = new SQLite.SQLiteConnection(database);
            Assert.Equal(0, connection.ExecuteScalar<int>("select count(*) from Delivery where delivery_type = 'UCD'"));
        }
    }
}
