/*
 * Lets the user pick a date, shown as text and defaulting to today, then validates it and ends the
 * activity with the result code the controller returns. Tapping the date text or its icon opens
 * DatePickerFragment, whose callback rewrites the text. Continue checks the text synchronously
 * with ValidateUserInput, which yields either ErrorMsg or ParsedDate. It then passes both the raw
 * and the parsed date to the controller's ValidateEnteredDate event.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using System.Collections.Generic;
using Android.Text;
using Draravo.LiMA_NG.Common;
using Android.Views;
using System.Globalization;
using Android.Runtime;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "DownloadTripDeliveriesbyDate", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SelectDate : LNGActivity
    {
        /// <summary>
        /// Kept as a field so the catch block in BtnContinue_Click can hide the same progress
        /// dialog.
        /// </summary>
        private ProgressDialog dialog = null;
        private TextView errorMsg = null;
        TextView SelectedDate = null;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.SelectDate);
                InitializeBurgerMenu(Resource.Id.hamburgerMenu, Resource.Id.menuView, Resource.Id.topView);
                errorMsg = FindViewById<TextView>(Resource.Id.lblErrorMsg);

                // The date display reuses the txtTripNumber view ID from the layout.
                SelectedDate = FindViewById<TextView>(Resource.Id.txtTripNumber);
                SelectedDate.Clickable = true;
                // Any change, including one made by the picker callback, hides a shown error.
                SelectedDate.TextChanged += (a, b) => { errorMsg.Visibility = ViewStates.Invisible; };
                SelectedDate.Text = GetDateInCurrentStringFormat(DateTime.Now.Date);
                SelectedDate.Click += (a, b) => { DownloadTripByDate(); };

                FindViewById<ImageButton>(Resource.Id.SelectedDateClickItem).Click += (a, b) => { DownloadTripByDate(); };

                Button btnContinue = FindViewById<Button>(Resource.Id.btnContinue);
                btnContinue.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnContinue.Click += new EventHandler(BtnContinue_Click);

            }
            catch (System.Exception e)
            {
                NGLog.Logger(nameof(OnCreate)).Error(e, "Exception");
            }
        }

        #region Control Events

        async void BtnContinue_Click(object sender, EventArgs e)
        {
            try
            {
                ShowProgressBar(ref dialog, Resources.GetString(Resource.String.ProgressBarMessage));
                Dictionary<string, object> data = new Dictionary<string, object>
                {
                    { "SelectedDate", SelectedDate.Text },
                };
                LNGControllerResult result = GetController().ValidateUserInput((int)Constants.Name.SelectDate, data);
                // Both validation calls are expected to return a dictionary in Data: ErrorMsg on
                // userInputErr, ParsedDate after a successful first check, and Data on done.
                Dictionary<string, object> temp = result.Data as Dictionary<string, object>;
                if (result.Result == LNGControllerResult.ResultCode.userInputErr)//Error
                {
                    HideProgressBar(dialog);
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    errorMsg.Visibility = ViewStates.Visible;
                    errorMsg.Text = temp["ErrorMsg"] as string;
                }
                else
                {
                    data.Add("ParsedDate", temp["ParsedDate"] as string);
                    result = await GetController().ProcessUserEvent((int)TripDeliveryController.Triesbydate.ValidateDate, (int)TripDeliveryController.EventDescription.ValidateEnteredDate, data);
                    temp = result.Data as Dictionary<string, object>;
                    HideProgressBar(dialog);
                    // Result codes other than userInputErr and done leave the screen as it is,
                    // with the progress dialog already hidden.
                    if (result.Result == LNGControllerResult.ResultCode.userInputErr)//Error
                    {
                        CommonBase.playRumble(CommonBase.Sound.Error);
                        errorMsg.Visibility = ViewStates.Visible;
                        errorMsg.Text = temp["ErrorMsg"] as string;
                    }
                    else if (result.Result == LNGControllerResult.ResultCode.done)
                    {
                        // The boxed value under Data is unboxed to the result code the activity
                        // finishes with.
                        Finish((ProcessFlowConstants.actionResultCode)temp["Data"]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing dictionary key, hides the progress dialog and
                // shows its message in the error label.
                HideProgressBar(dialog);
                CommonBase.playRumble(CommonBase.Sound.Error);
                errorMsg.Visibility = ViewStates.Visible;
                errorMsg.Text = ex.Message;
                NGLog.Logger(nameof(BtnContinue_Click)).Error(ex, ex.Message);
            }
        }
        #endregion
        private void DownloadTripByDate()
        {
            // The picker always opens on today's date, not the date shown, because
            // DatePickerFragment builds its dialog from DateTime.Now.
            DatePickerFragment frag = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                SelectedDate.Text = GetDateInCurrentStringFormat(time);
            });

            frag.Show(FragmentManager, DatePickerFragment.TAG);
        }

        /// <summary>
        /// On the back pressed.
        /// </summary>
		[RegisterAttribute("onBackPressed", "()V", "GetOnBackPressedHandler")]
        public override void OnBackPressed()
        {
            try
            {
                Finish(ProcessFlowConstants.actionResultCode.Cancel);
            }
            catch (System.Exception e)
            {
                NGLog.Logger(nameof(OnBackPressed)).Error(e, "Exception");
            }
        }
        /// <summary>
        /// Gets the date in current format
        /// </summary>
        /// <returns>The date in current string format.</returns>
        /// <param name="datetime">Datetime.</param>
        private string GetDateInCurrentStringFormat(DateTime datetime)
        {
            // Widens single-digit month and day patterns to two digits. With the M/d/yyyy pattern,
            // day 5 of month 3 renders as 03/05 rather than 3/5, and other patterns pass through
            // as they are.
            string shortdatepattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            if (shortdatepattern == "M/d/yyyy")
                shortdatepattern = "MM/dd/yyyy";
            if (shortdatepattern == "d/M/yyyy")
                shortdatepattern = "dd/MM/yyyy";
            // The invariant culture keeps "/" a literal slash, whatever separator the current
            // culture uses.
            return datetime.ToString(shortdatepattern, CultureInfo.InvariantCulture);
        }
    }
}
