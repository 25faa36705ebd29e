using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace LiMANG.Tests.Jobs
{
    /// <summary>
    /// The manage trip job, driven at the launcher from the home menu of a driver logged in
    /// on a new device: the Trips folder, a trip downloaded by its number from the server stand-in,
    /// its delivery processed, finalised and printed, and the trip finalised.
    /// </summary>
    public sealed class ManageTripTests : IDisposable
    {
        private readonly JobsHost host = new JobsHost();

        public void Dispose()
        {
            host.Dispose();
        }

        // An unknown trip number shows the app's message and the driver goes on; trip 7301 is
        // started with its begin odometer, the image printer is configured from the delivery's
        // drawer, two propane cylinders are scanned (ICC; one deleted leaves the line 1/2 and is
        // scanned again; a cylinder not on the truck is refused), 2 of 3 oxygen cylinders delivered
        // and 2 empties taken back by quantity (non-ICC), DIFOT reason codes given (a code checked and
        // unchecked again, or one given at an earlier opening, is no choice at Apply), the customer signs,
        // the delivery note is printed, a memo and a (printed) form are written, and the trip is
        // finalised with its end odometer (one below the begin reading shows the app's message and
        // is entered again): the delivery's, the memo's and the form's transactions are in the
        // server's store with what was entered.
        [Fact]
        public void ATripIsDeliveredPrintedAndFinalised()
        {
            var screens = host.Launch(JobsHost.LogIn().Concat(new[]
            {
                "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 9999", "tap btnContinue", "type txtTripNumber 7301", "tap btnContinue",
                "pick listTrips 0", "tap btnContinue", "tap btnTripPreviewContinue", "press Yes",
                "tap btnVehicleSubmit", "type edtBarometer 12345", "type edtReconfirmOdometer 12345", "tap btnPageSubmit", "tap startDelivery",
                "tap menu_printer_config", "pick spPrinterType 2", "type etPrinterAddress 00:11:22:33:44:0A", "tap btnPrinterSave",
                "scan HA007301", "scan HA007302", "tap btn_showBarcode", "tap HA007302 long", "tap HA007302", "tap btnDelete", "scan HA007302", "scan HA000105", "press OK", "pick expScanList 2", "type tv_actualQty 2", "press enter", "tap swToggle",
                "tap btnReturn", "type tv_actualQty 2", "press enter", "tap swToggle",
                "tap btnFinalize", "press OK", "tap txtReasonCode#2", "pick diotlist 1", "pick diotlist 1", "tap SelectdifotCheckbox#2", "tap SelectdifotCheckbox#2", "tap deli_scan", "press OK", "tap SelectdifotCheckbox#2", "tap checkboxall", "tap deli_scan", "tap txtReasonCode#1", "tap deli_scan", "press OK", "tap deli_close", "tap btnContinue",
                "tap btnFinalize", "type driverName Uwe Krause", "tap trip_signaturePad", "tap resubmitBtn", "press No",
                "tap Write Memo", "pick custListSpinner 2", "pick memoSubjectSpinner 2", "type etMemoText Leave empties at the ramp", "tap BtnSubmit",
                "tap Forms", "pick lstConfigurableFormTypeList 0", "type configFormHtml [[{\"question\":\"Valves closed and capped\",\"answer\":\"Yes\",\"print_label\":\"Valves\",\"print_value\":\"closed\"}]]",
                "type txtInputComment one cylinder checked", "tap btnSubmit", "tap btnSubmitFinal", "press OK", "type txtRecieverName Uwe Krause", "tap signature_pad", "tap btnSubmitFinal", "back",
                "tap btnFinalize", "press Yes", "type edtBarometer 12000", "type edtReconfirmOdometer 12000", "tap btnPageSubmit", "press OK",
                "type edtBarometer 12480", "type edtReconfirmOdometer 12480", "tap btnPageSubmit"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Matches("lblErrorMsg: TextView \"[^\"]+\"", screens[3]);
            Assert.Contains("tvTripDeliveryHeaderTitle: TextView \"ICC 2/2\"", screens[20]);
            Assert.Contains("tvIccQty: TextView \"1/2\"", screens[24]);
            Assert.Contains("tvTripDeliveryHeaderTitle: TextView \"ICC 2/2\"", screens[25]);
            Assert.Contains("popupmsg: TextView \"The loaded quantities do not match the planned load.\"", screens[26]);
            Assert.Contains("tvTripDeliveryHeaderTitle: TextView \"ICC 2/2\"", screens[27]);
            Assert.Contains("== DifotSummeryActivity ==", screens[37]);
            Assert.Contains("Please select a reason.", screens[43]);
            Assert.Contains("txtReasonCode: TextView \"01\"", screens[47]);
            Assert.Contains("Please select a reason.", screens[49]);
            Assert.Contains("ButtonNo: Button \"No\"", screens[56]);
            Assert.Contains("== SchduleTripActivity ==", screens[57]);
            Assert.Contains("Please enter the end odometer reading", screens[75]);
            Assert.Contains("popupmsg: TextView \"The end odometer reading must be greater than the start reading.\"", screens[78]);
            Assert.Contains("edtBarometer: EditText \"\"", screens[79]);
            Assert.Equal(2, Directory.GetFiles(Path.Combine(host.AppFiles, "Prints"), "*.png").Length);

            string delivery = File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2123_*.xml").Single());
            Assert.Contains("DeliveryNbr=\"0073010001\"", delivery);
            Assert.Contains("Serial=\"HA007302\"", delivery);
            Assert.Contains("Serial=\"HA007301\"", delivery);
            Assert.Matches("<Ships Qty=\"4.000\">(.|\\n)*Qty=\"2.000\" GasCode=\"100010\"(.|\\n)*</Ships>", delivery);
            Assert.Matches("<Returns Qty=\"2.000\">(.|\\n)*Qty=\"2.000\" GasCode=\"100010\"[^>]*Empty=\"Y\"", delivery);
            Assert.Contains(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2125_*.xml").Select(File.ReadAllText), memo => memo.Contains("CustomerNumber=\"C-10001\" Message=\"Leave empties at the ramp\""));
            Assert.Contains("CustomerNumber=\"C-10001\" Type=\"1\"", File.ReadAllText(Directory.GetFiles(Path.Combine(host.StoreFolder, "transactions"), "*_2126_*.xml").Single()));
            Assert.Contains("<SingleDeliverQuantityDiscrepencies DeliveryItemNumber=\"20\" DIFOTCode=\"01\"", delivery);
            Assert.Contains("<SingleDeliverQuantityDiscrepencies DeliveryItemNumber=\"20\" DIFOTCode=\"01\" QuantityNotDelivered=\"1.000\"", delivery);

            using var db = new SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal(0, db.ExecuteScalar<int>("select count(*) from Trip where shipment_number = ?", "0000007301"));
        }

        // After a driver with the paperless delivery in the menu opened it, went back and logged
        // out, trip 7301 downloaded by number by the next driver is an ordinary trip: its vehicle
        // is selected, not typed as a paperless trip's.
        [Fact]
        public void ATripByNumberAfterAPaperlessDriverIsAnOrdinaryTrip()
        {
            var screens = host.Launch(JobsHost.LogIn("DRIVER3", "Signpad#3").Concat(new[]
            {
                "tap Paperless delivery", "back", "tap Log out",
                "type usernameInput DRIVER1", "type passwordInput Cylinder#1", "tap buttonLogin",
                "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 7301", "tap btnContinue",
                "pick listTrips 0", "tap btnContinue", "tap btnTripPreviewContinue", "press Yes"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== HomeActivity ==", screens[1]);
            Assert.Contains("== SelectVehicleActivity ==", screens[13]);
        }

        // With LiMATrip\AllowMultipleTripScans at No, a cylinder of trip 7301 scanned a second time
        // is refused with the app's message and counted once.
        [Fact]
        public void ACylinderScannedTwiceInATripIsCountedOnce()
        {
            var screens = host.Launch(JobsHost.LogIn().Concat(new[]
            {
                "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 7301", "tap btnContinue",
                "pick listTrips 0", "tap btnContinue", "tap btnTripPreviewContinue", "press Yes",
                "tap btnVehicleSubmit", "type edtBarometer 12345", "type edtReconfirmOdometer 12345", "tap btnPageSubmit", "tap startDelivery",
                "scan HA007301", "scan HA007301", "press OK"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("tvIccQty: TextView \"1/2\"", screens[13]);
            Assert.Contains("popupmsg: TextView \"This barcode has already been scanned.\"", screens[14]);
            Assert.Contains("tvIccQty: TextView \"1/2\"", screens[15]);
        }

        // Trip 7301 started, its not-started delivery is cancelled from the trip screen: after Yes
        // the reason codes for the cancellation are offered.
        [Fact]
        public void CancellingANotStartedDeliveryAsksForAReasonCode()
        {
            var screens = host.Launch(JobsHost.LogIn().Concat(new[]
            {
                "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 7301", "tap btnContinue",
                "pick listTrips 0", "tap btnContinue", "tap btnTripPreviewContinue", "press Yes",
                "tap btnVehicleSubmit", "type edtBarometer 12345", "type edtReconfirmOdometer 12345", "tap btnPageSubmit",
                "tap imgCancel", "press Yes"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("StatusText: TextView \"U\"", screens[11]);
            Assert.Contains("popupmsg: TextView \"Are you sure?\"", screens[12]);
            Assert.Contains("lm_actv_list: ListView", screens[13]);
        }

        // Download my trip: the driver's trips of the chosen day are downloaded and listed; two
        // ticked (after a hold) and deleted leave the list and the database, and the one picked goes
        // on to its memos, kept as its customers are also on the deleted 8001.
        [Fact]
        public void TheDriversTripsOfADayAreDownloadedAndListed()
        {
            var screens = host.Launch(JobsHost.LogIn().Concat(new[]
            {
                "pick Gridview 0", "pick myGrid 0", "tap txtTripNumber", "type datePicker 2025-06-04", "press OK", "tap btnContinue",
                "tap txtshipmentnumber#2 long", "tap chkDelTrip#2", "tap chkDelTrip#3", "tap btnDeleteTrip", "press Yes", "pick listTrips 0"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== TripSelectionActivity ==", screens[5]);
            Assert.Matches("txtshipmentnumber: TextView \"7401\"(.|\\n)*txtshipmentnumber: TextView \"7402\"(.|\\n)*txtshipmentnumber: TextView \"8001\"(.|\\n)*txtshipmentnumber: TextView \"6201\"", screens[5]);
            Assert.Contains("popupmsg: TextView \"Are you sure you want to delete?\"", screens[9]);
            Assert.Matches("txtshipmentnumber: TextView \"7401\"(.|\\n)*txtshipmentnumber: TextView \"6201\"", screens[10]);
            Assert.DoesNotContain("7402", screens[10]);
            Assert.DoesNotContain("8001", screens[10]);
            Assert.Contains("== TripMemoView ==", screens[11]);

            using var db = new SQLiteConnection(Path.Combine(host.AppFiles, "DB", "ng_global.db"));
            Assert.Equal(0, db.ExecuteScalar<int>("select count(*) from Trip where shipment_number = ?", "0000007402"));
            Assert.Equal(2, db.ExecuteScalar<int>("select count(*) from Memo"));
        }

        // With LiMATrip\CaptureShiftDateTime (and its validation) on, trip 5501's begin odometer
        // leads to the shift start time, turned to the full hour on the date/time picker; the
        // delivery is made and the trip finalised; after the end odometer the shift end time is
        // asked: one on the 15th in 2021 (before the trip started; the day stays on the change of
        // year) shows the app's message, and Yes ends the shift now and uploads the trip. The trip
        // start event carries the entered shift start, the trip complete event the shift end.
        [Fact]
        public void ShiftStartAndEndTimesAreCapturedAroundTheTrip()
        {
            using var shift = new JobsHost(data =>
            {
                var configuration = Path.Combine(data, "configuration.json");
                File.WriteAllText(configuration, File.ReadAllText(configuration).Replace("\"CaptureDifot\"", "\"CaptureDifotOff\"")
                    .Replace("\"ParagonEventCapturing\": \"No\"", "\"ParagonEventCapturing\": \"Yes\"")
                    .Replace("\"AskForOdometer\": \"Yes\",", "\"AskForOdometer\": \"Yes\", \"CaptureShiftDateTime\": \"Yes\", \"CaptureShiftDateTimeValidation\": \"Yes\","));
            });
            Directory.CreateDirectory(shift.DeviceFolder);
            File.WriteAllText(Path.Combine(shift.DeviceFolder, "device.properties"), "location=53.5461,9.9661\n");

            var screens = shift.Launch(JobsHost.LogIn().Concat(new[]
            {
                "pick Gridview 0", "pick myGrid 1", "type txtTripNumber 5501", "tap btnContinue", "pick listTrips 0", "tap btnContinue", "tap btnTripPreviewContinue", "press Yes",
                "tap btnVehicleSubmit", "type edtBarometer 12345", "type edtReconfirmOdometer 12345", "tap btnPageSubmit",
                "tap shiftCaptureDateTimePicker", "pick minutePicker 0", "tap button1", "tap btnCustomerHoldingsContinue",
                "tap startDelivery", "tap menu_printer_config", "pick spPrinterType 2", "type etPrinterAddress 00:11:22:33:55:01", "tap btnPrinterSave",
                "pick expScanList 2", "type tv_actualQty 2", "press enter", "tap swToggle", "tap btnFinalize",
                "type driverName Uwe Krause", "tap trip_signaturePad", "tap resubmitBtn", "press No",
                "tap btnFinalize", "press Yes", "type edtBarometer 12480", "type edtReconfirmOdometer 12480", "tap btnPageSubmit",
                "tap shiftCaptureDateTimePicker", "pick dayPicker 15", "pick yearPicker 2021", "tap button1", "tap btnCustomerHoldingsContinue", "press Yes"
            }).ToArray()).Skip(JobsHost.LogIn().Length + 1).ToArray();

            Assert.Contains("== CaptureShiftDateTimeActivity ==", screens[11]);
            Assert.Contains("== SchduleTripActivity ==", screens[15]);
            Assert.Contains("tv_shift_start_time_title", screens[34]);
            Assert.Matches("tv_shift_start_time: TextView \"15/[A-Za-z]+/2021 ", screens[38]);
            Assert.Contains("popupmsg: TextView \"The shift could not be ended.\"", screens[39]);
            Assert.Contains("== HomeActivity ==", screens[40]);

            Assert.Contains("DeliveryNbr=\"0080550001\"", File.ReadAllText(Directory.GetFiles(Path.Combine(shift.StoreFolder, "transactions"), "*_2123_*.xml").Single()));
            var events = Directory.GetFiles(Path.Combine(shift.StoreFolder, "events")).Select(File.ReadAllText).ToArray();
            Assert.Contains(events, sent => System.Text.RegularExpressions.Regex.IsMatch(sent, "\"Type\":1,.*\"ShiftDateTime\":\"[-0-9]+T[0-9]{2}:00:00Z\",\"Odometer\":12345"));
            Assert.Contains(events, sent => System.Text.RegularExpressions.Regex.IsMatch(sent, "\"Type\":2,.*\"ShiftDateTime\":\"[-0-9]+T[0-9:]+Z\",\"Odometer\":12480"));
        }
    }
}
