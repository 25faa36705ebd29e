/*
 * Screen for entering a shift date and time, used both for the shift start and for a later shift
 * status entry, as chosen by a boolean in the intent bundle. OnCreate picks the controller view id
 * from that flag and fills the displayed value. On the start screen that value is the trip's
 * stored start time; on the status screen it is the current time, while an extra field shows the
 * stored shift time. The Continue button sends the displayed text to the controller, and
 * ProcessResult turns the reply into finishing the activity, an error popup, or a yes/no
 * confirmation that sends a second event and is processed again. The picker button seeds a
 * DateTimePickerFragment from the displayed text, and its result is reformatted back into that
 * text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.CommonBase;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "TripBeginOdometer", ScreenOrientation = ScreenOrientation.Portrait, Icon = "@drawable/icon", MainLauncher = false)]
    public class CaptureShiftDateTimeActivity : LNGActivity
    {
        /// <summary>
        /// The value shown here is what Continue checks and sends to the controller, and what seeds
        /// the date-time picker.
        /// </summary>
        TextView shiftDateTimeValue;
        /// <summary>
        /// Stays true when the bundle lacks the capture flag, so the start-of-shift variant is the
        /// default.
        /// </summary>
        private bool isShiftStartScreen = true;
        /// <summary>
        /// Passed as the view id in every controller call from this activity; if the intent carries
        /// no data bundle it keeps the enum's default value.
        /// </summary>
        private TripDeliveryController.TripViews typeOfShift;
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.trip_ShiftDateTime);

            InitializeBurgerMenu(Resource.Id.wrapper, Resource.Id.toolbar_burger, Resource.Id.toolbar_shift_status, null);

            // The flag and the view id are read before any controller call, since GetDefaultData
            // and the click handlers depend on typeOfShift.
            Bundle b = Intent.Extras.GetBundle(NGConstant.PARAMETER_KEY_DATA);
            if (b != null)
            {
                if (b.ContainsKey(NGConstant.PARAMETER_CAPTURE_SHIFT_DATE_TIME))
                {
                    isShiftStartScreen = b.GetBoolean(NGConstant.PARAMETER_CAPTURE_SHIFT_DATE_TIME);
                }

                if (isShiftStartScreen)
                {
                    typeOfShift = TripDeliveryController.TripViews.ACT_SHIFT_DT;
                }
                else
                {
                    typeOfShift = TripDeliveryController.TripViews.ACT_SHIFT_STATUS_DT;
                }
            }
            
            ImageButton btnDateTimePicker = FindViewById<ImageButton>(Resource.Id.shiftCaptureDateTimePicker);
            Button btnContinue = FindViewById<Button>(Resource.Id.btnCustomerHoldingsContinue);
            btnContinue.Click += BtnContinue_Click;
            btnContinue.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
            btnDateTimePicker.Click += DateTimePicker_Click;
            shiftDateTimeValue = FindViewById<TextView>(Resource.Id.tv_shift_start_time);
            // On the start screen a missing trip start time comes back as an empty string, which
            // GetDateInValidFormat turns into the current time.
            if (isShiftStartScreen)
            {
                shiftDateTimeValue.Text = GetDateInValidFormat(await GetDefaultData(true));
            }
            else
            {
                // On the status screen the stored shift time goes into the extra edit field, while
                // the main value starts at the current time.
                await SetDefaultTime();
                shiftDateTimeValue.Text = GetDateInValidFormat();
            }
        }

        /// <summary>
        /// Shows the title and edit field used only on the status screen, filled with the trip's
        /// stored shift date-time after reformatting.
        /// </summary>
        private async Task SetDefaultTime()
        {
            FindViewById<TextView>(Resource.Id.tv_message_title).Text = Resources.GetString(Resource.String.CaptureOdoMeterHintText);
            FindViewById<TextView>(Resource.Id.tv_shift_start_time_title).Visibility = ViewStates.Visible;
            EditText odometerEditText = FindViewById<EditText>(Resource.Id.tv_shift_statusdate_time);
            odometerEditText.Visibility = ViewStates.Visible;
            odometerEditText.SetBackgroundColor(CommonBase.ColorCodes.DarkGrey);
            odometerEditText.Text = GetDateInValidFormat(await GetDefaultData(false));
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Subscribed only while the activity is in the foreground; OnPause removes the same
            // handler, so it is not added twice across resume cycles.
            GetController().OnProgressUpdate += Default_OnProgressUpdate;
        }

        protected override void OnPause()
        {
            base.OnPause();
            GetController().OnProgressUpdate -= Default_OnProgressUpdate;
        }

        /// <summary>
        /// Fetches the trip from the controller in Edit mode for the current view id; the parameter
        /// chooses between trip_start_time and shiftDateTime, with null mapped to an empty string.
        /// </summary>
        private async Task<string> GetDefaultData(bool isShiftStartScreen)
        {
            Dictionary<string, object> data = await GetController().GetInteractionData(null, (int)typeOfShift, (int)AppViews.ViewModes.Edit);
            Trip tripDetails = data[TripDeliveryController.DATA_TYPE_TRIP_DELIVERY_DETAILS] as Trip;
            if (isShiftStartScreen)
            {
                return tripDetails.trip_start_time == null ? string.Empty : tripDetails.trip_start_time;
            }
            else
            {
                return tripDetails.shiftDateTime == null ? string.Empty : tripDetails.shiftDateTime;
            }
        }

        /// <summary>
        /// Left empty, so the hardware back button does nothing on this screen; leaving goes only
        /// through a controller result.
        /// </summary>
        public override void OnBackPressed()
        {
        }

        private async void BtnContinue_Click(object sender, EventArgs e)
        {
            // An empty value is rejected with a popup before any controller call or progress
            // dialog.
            if (string.IsNullOrEmpty(shiftDateTimeValue.Text))
            {
                ShowPopupOk(Resource.String.errorShiftDateTimeisRequired);
                return;
            }

            ProgressDialog dlg = null;
            ShowProgressBar(ref dlg, Resources.GetString(Resource.String.txt_progressBar_caption));
            // StartNew with an async lambda yields a task whose result is the inner controller
            // task; the first await unwraps it and the second waits for the controller reply, so
            // Result is complete when ProcessResult reads it.
            var shiftCaptureTask = await Task.Factory.StartNew(async () =>
            {
                return await GetController().ProcessUserEvent((int)typeOfShift, (int)TripDeliveryController.UserActions.ShiftDateTimeCaptured, shiftDateTimeValue.Text);
            });


            await shiftCaptureTask;
            // The progress dialog stays up until the controller reply has arrived.
            HideProgressBar(dlg);

            ProcessResult(shiftCaptureTask.Result);
        }
        /// <summary>
        /// Result codes are checked one after another: ResultAvailable finishes the activity,
        /// UserError shows the message, and UserNotification from the capture-shift owner asks for
        /// confirmation.
        /// </summary>
        private void ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.ResultAvailable)
            {
                // A SHIFT owner shows the returned message and finishes with the status-captured
                // code once the popup is dismissed; a TRIP_DELIVERY owner finishes at once with
                // the code carried in Data.
                if (result.Owner == TripDeliveryController.TripOwner.SHIFT.ToString())
                {
                    ShowPopupOk(Convert.ToString(result.Data), (s, ev) =>
                    {
                        Finish(actionResultCode.GD_Shift_StatusCaptured_Successfully);
                    });

                }
                else if (result.Owner == TripDeliveryController.TripOwner.TRIP_DELIVERY.ToString())
                {
                    Finish((actionResultCode)result.Data);
                }
            }

            if (result.Result == LNGControllerResult.ResultCode.UserError)
            {
                ShowPopupOk(Convert.ToString(result.Data));
            }

            if (result.Result == LNGControllerResult.ResultCode.UserNotification)
            {
                if (result.Owner != null && result.Owner.Equals("ownerIDCaptureShift"))
                {
                    Dictionary<string, object> notification = result.Data as Dictionary<string, object>;
                    // The yes handler sends ConfirmShift with the whole notification dictionary
                    // and feeds the reply back into this method, so a further notification prompts
                    // again; no handler is given for no.
                    ShowPopupYesNo(Convert.ToString(notification[NGConstant.MESSAGE]), async (s, e) =>
                    {
                        //yes
                        LNGControllerResult yesResult = await GetController().ProcessUserEvent((int)typeOfShift, (int)TripDeliveryController.UserActions.ConfirmShift, result.Data);
                        ProcessResult(yesResult);

                    }, null);
                }
            }
        }

        /// <summary>
        /// With input, the text is parsed with the current culture and rewritten in
        /// TRIP_DATETIME_FORMAT; if parsing fails, the attempt is logged and the default
        /// DateTime.MinValue left in result is formatted instead.
        /// </summary>
        private string GetDateInValidFormat(string datetime = "")
        {
            string dateTime = string.Empty;
            if (!String.IsNullOrEmpty(datetime))
            {
                DateTime result;
                if (!(DateTime.TryParse(datetime, out result)))
                {
                    NGLog.Logger().Information("Date format is not correct please check this date" + datetime);
                }
                dateTime = result.ToString(NGConstant.TRIP_DATETIME_FORMAT);
            }
            else
            {
                // Without input, the current time is built from the day without a leading zero,
                // the culture's abbreviated month name, the year and a two-digit 24-hour time,
                // e.g. day 5 at 9:07 gives "5/" + month abbreviation + "/" + year + " 09:07".
                DateTimeFormatInfo mfi = CultureInfo.CurrentCulture.DateTimeFormat;
                string strMonthName = (mfi.GetAbbreviatedMonthName(DateTime.Now.Date.Month));
                dateTime = DateTime.Now.Day.ToString() + "/"
                           + strMonthName + "/"
                           + DateTime.Now.Year.ToString()
                           + " " + DateTime.Now.ToString("HH")
                           + ":" + DateTime.Now.ToString("mm");
            }
            return dateTime;

        }
        private void DateTimePicker_Click(object sender, EventArgs e)
        {
            try
            {
                View button = (View)sender;
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                // Any picker already shown under the dialog key is removed in the same
                // transaction, so only one is on screen at a time.
                Android.App.Fragment prev = FragmentManager.FindFragmentByTag(NGConstant.DIALOG_KEY);
                if (prev != null)
                {
                    ft.Remove(prev);
                }
                ft.AddToBackStack(NGConstant.DAILOG_KEY);

                // The picker starts at the displayed value; an exception raised here, such as from
                // text Convert.ToDateTime cannot read, is caught and no picker is shown.
                DateTimePickerFragment newFragment = new DateTimePickerFragment(this, Convert.ToDateTime(shiftDateTimeValue.Text));
                // With Cancelable false the dialog cannot be dismissed by the back key or by
                // touching outside it.
                newFragment.Cancelable = false;
                newFragment.OnDatePickerFinished += OnDateSelected;

                newFragment.Show(ft, NGConstant.DIALOG_KEY);

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Joins the picked parts as day/month/year hour:minute, e.g. day 5, month 3, hour 9 and
        /// minute 7 give "5/3/" + year + " 9:7", which GetDateInValidFormat then parses with the
        /// current culture and reformats.
        /// </summary>
        private void OnDateSelected(object sender, LNGExtendedEventArgs e)
        {
            Dictionary<string, object> data = e.Data as Dictionary<string, object>;
            string selectedDateTime = (data[NGConstant.DAY_KEY]).ToString() + "/" +
                                      (data[NGConstant.MONTH_KEY])?.ToString() + "/" +
                                      (data[NGConstant.YEAR_KEY]).ToString() + " " +
                                      (data[NGConstant.HOUR_KEY].ToString()) + ":" + (data[NGConstant.MINUTE_KEY].ToString());
            shiftDateTimeValue.Text = GetDateInValidFormat(selectedDateTime);
        }
    }
}
