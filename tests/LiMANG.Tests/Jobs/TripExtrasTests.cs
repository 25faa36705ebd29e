using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The jobs within a trip, driven at the launcher from the trip schedule of trip 7401
    /// (downloaded by number and started with its vehicle and begin odometer) through the entries
    /// of the schedule's burger menu.
    /// </summary>
    public sealed class TripExtrasTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        /// <summary>The commands that log in and bring the trip (7401 unless named) to its schedule.</summary>
        private static string[] ToSchedule(params string[] commands)
        {
            return ToSchedule("7401", commands);
        }

        private static string[] ToSchedule(string trip, string[] commands)
        {
            return JobsHost.LogIn().Concat(new[]
            {
                "pick Gridview 0", "pick myGrid 1", "type txtTripNumber " + trip, "tap btnContinue",
                "pick listTrips 0", "tap btnContinue", "tap btnTripPreviewContinue", "press Yes",
                "tap btnVehicleSubmit", "type edtBarometer 12345", "type edtReconfirmOdometer 12345", "tap btnPageSubmit"
            }).Concat(commands).ToArray();
        }

        private string[] Launch(params string[] commands)
        {
            return host.Launch(ToSchedule(commands)).Skip(ToSchedule().Length + 1).ToArray();
        }

        private SQLiteConnection Database()
        {
            return new SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
        }

        // A memo submitted without a customer shows the app's message; written for a customer it is
        // saved for the trip and the schedule shows again. A customer's memo of the trip gets a reply
        // that is saved with it, and the memo view and the schedule follow.
        [Fact]
        public void TripMemosAreWrittenAndRepliedFromTheSchedule()
        {
            var screens = Launch(
                "tap Write Memo", "tap BtnSubmit",
                "pick custListSpinner 3", "pick memoSubjectSpinner 2", "type etMemoText Ring twice at gate 4", "tap BtnSubmit",
                "tap Trip Memos", "tap alertMemo#1", "type MemoReplyText Gate code is 4711", "tap BtnSubmit", "tap btnContinue");

            Assert.Contains("== TripMemoCreate ==", screens[0]);
            Assert.Contains("errMsgCustSpinner: TextView \"Please select a customer.\"", screens[1]);
            Assert.Contains("== SchduleTripActivity ==", screens[5]);
            Assert.Contains("== TripMemoReply ==", screens[7]);
            Assert.Contains("== TripMemoView ==", screens[9]);
            Assert.Contains("== SchduleTripActivity ==", screens[10]);

            using var db = Database();
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from Memo where description = 'Ring twice at gate 4' and action_flag = 2 and memo_subject = '10'"));
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from Memo where description = 'Deliver to the workshop gate' and reply_description = 'Gate code is 4711'"));
        }

        // The vehicle load's non-ICC quantities are amended in place and a material is added by
        // hand (a first Done without a material number shows the app's message); Continue saves
        // the load and the schedule shows again.
        [Fact]
        public void TheVehicleLoadIsAmendedFromTheSchedule()
        {
            var screens = Launch(
                "tap Amend Load", "pick lvAmendLoadExp 2",
                "type tvAmendQuantityValue#1 5", "press enter", "type tvAmendQuantityValue#4 1", "press enter",
                "tap fabManualAdd", "tap action_manual_done", "type edit_material 100050", "type edit_qnty 2", "tap action_manual_done",
                "tap btnContinue");

            Assert.Contains("== AmendVehicleLoadActivity ==", screens[0]);
            Assert.Contains("text_material_number_error: TextView \"This field is mandatory.\"", screens[7]);
            Assert.DoesNotContain("-- dialog --", screens[10]);
            Assert.Contains("== SchduleTripActivity ==", screens[11]);

            using var db = Database();
            var load = db.Query<LoadRow>("select material_id as Material, quantity as Quantity from LoadItem order by material_id").Select(row => row.Material + "=" + row.Quantity);
            Assert.Equal(new[] { "100010=5", "100020=2", "100030=1", "100040=1", "100050=2" }, load);
        }

        // An Add without a delivery number shows the app's message, and so does a download that
        // fails (the server is stopped); delivery 80074003 of the server's data is downloaded by
        // its number into the trip and the schedule shows again.
        [Fact]
        public void ADeliveryIsAddedToTheTripByItsNumber()
        {
            var screens = Launch(
                "tap Add Delivery", "tap LoadDelivery_Rbtn_Cloud", "tap LoadDeliveryTo_RB_Customer", "tap LoadDeliveryTo_ButtonSkip",
                "type LoadDelivery_Txt_DeliveryNumber 80074003", JobsHost.StopServer, "tap LoadDeliveryTo_ButtonSkip", "press OK",
                JobsHost.StartServer, "tap LoadDeliveryTo_ButtonSkip");

            Assert.Contains("== AddDeliveryToTripActivity ==", screens[0]);
            Assert.Contains("txtErrorMessage: TextView \"The delivery could not be processed.\"", screens[3]);
            Assert.Matches("popupmsg: TextView \"Connection refused[^\"]*\"", screens[5]);
            Assert.Contains("== SchduleTripActivity ==", screens[7]);

            using var db = Database();
            Assert.Equal(2, db.ExecuteScalar<int>("select count(*) from DeliveryItemPlanned i join Delivery d on i.delivery_id = d.id join Trip t on d.trip_id = t.id where d.delivery_number = '0080074003' and t.shipment_number = '0000007401'"));
        }

        // A customer number that is not letters and digits shows the app's message; a manual
        // delivery for a new customer is created in the trip and opens for processing.
        [Fact]
        public void AManualDeliveryIsCreatedForANewCustomer()
        {
            var screens = Launch(
                "tap Add Delivery", "tap LoadDelivery_Rbtn_Manual", "tap LoadDeliveryTo_RB_Customer",
                "type LoadDelivery_Txt_DeliveryNumber 7401001", "tap LoadDeliveryTo_ButtonSkip",
                "type et_WorkCentreId C-74001", "tap btnCreate", "type et_WorkCentreId C74001", "type et_WorkCentreName Werkstatt Nord",
                "type et_WorkCentreAddress Hafenstrasse 12", "type et_WorkCentrePostalCode 20457", "tap btnCreate");

            Assert.Contains("== CreateManualDeliveryActivity ==", screens[4]);
            Assert.Contains("et_WorkCentreIdErr: TextView \"Invalid customer number.\"", screens[6]);
            Assert.Contains("== TripDeliveryProcessing ==", screens[11]);
            Assert.Contains("delivery_number: TextView \"0007401001\"", screens[11]);

            using var db = Database();
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from Delivery d join Trip t on d.trip_id = t.id join Customer c on d.customer_id = c.id where d.delivery_number = '0007401001' and t.shipment_number = '0000007401' and c.name1 = 'Werkstatt Nord' and c.postal_code = '20457'"));
        }

        // The first delivery's customer holdings (server data: 6 of 100010, 2 of 100040) are
        // shown from the processing screen's menu; Continue goes on with the delivery's
        // processing, Back returns to the trip schedule.
        [Fact]
        public void TheCustomersHoldingsAreShownFromTheDeliveryProcessing()
        {
            var screens = Launch("tap startDelivery", "tap Customer Holdings", "tap btnCustomerHoldingsContinue", "tap Customer Holdings", "tap btnCustomerHoldingsBack");

            Assert.Contains("== CustomerHolding ==", screens[1]);
            Assert.Contains("lblCustomerHoldingsCustomerId: TextView \"C-10001\"", screens[1]);
            Assert.Contains("lblCustomerHoldingsTotalQtyValue: TextView \"8.000\"", screens[1]);
            Assert.Matches("lblCustomerHoldingsRowMaterialNo: TextView \"100040\"\\s+lblCustomerHoldingsRowMaterialDescription: TextView \"[^\"]+\"\\s+lblCustomerHoldingsRowQty: TextView \"2.000\"", screens[1]);
            Assert.Contains("== TripDeliveryProcessing ==", screens[2]);
            Assert.Contains("delivery_number: TextView \"0080074001\"", screens[2]);
            Assert.Contains("== SchduleTripActivity ==", screens[4]);
        }

        // The trip's configurable form types are listed from the schedule's menu and the chosen
        // type's form page opens (its answers come from the page's script, which the stand-in's
        // web view does not run); the page submitted unfilled shows the app's message.
        [Fact]
        public void TheTripsConfigurableFormsOpenFromTheSchedule()
        {
            var screens = Launch("tap Forms", "pick lstConfigurableFormTypeList 0", "type configFormHtml false", "tap btnSubmit");

            Assert.Contains("txtCylSerialNumber: TextView \"Cylinder condition check\"", screens[0]);
            Assert.Contains("== ConfigFormActivity ==", screens[1]);
            Assert.Contains("popupmsg: TextView \"Please fill in all details.\"", screens[3]);
        }

        // Trip 7402's only delivery is for a home-care patient (the server sends her patient
        // data): starting it shows her patient details, then her holdings, then its processing.
        [Fact]
        public void AHomeCarePatientsDeliveryStartsWithHerDetailsAndHoldings()
        {
            var commands = new[] { "tap startDelivery", "tap btnHomeCareHoldings", "tap btnCustomerHoldingsContinue" };
            var screens = host.Launch(ToSchedule("7402", commands)).Skip(ToSchedule("7402", new string[0]).Length + 1).ToArray();

            Assert.Contains("== HomeCareDetailsActivity ==", screens[0]);
            Assert.Contains("tvDialogListRow: TextView \"mask type: Nasal cannula\"", screens[0]);
            Assert.Contains("lblCustomerHoldingsCustomerId: TextView \"C-10004\"", screens[1]);
            Assert.Contains("delivery_number: TextView \"0080074004\"", screens[2]);
        }

        private sealed class LoadRow
        {
            public string Material { get; set; }
            public double Quantity { get; set; }
        }
    }
}
