/*
 * Collects a cryo batch number and its expiry date, each entered twice, and submits them to the
 * CryoBatch controller. The expiry fields are disabled, so only the date-picker buttons fill them,
 * and the picker opens only once the two batch numbers match. The current batch field and the
 * first expiry field are masked as password text when their focus changes. Focus loss on the
 * confirm fields runs the same match checks that Save repeats before it packs the four texts into
 * a dictionary and sends a Save event. Every controller reply, including the one from the
 * back-button prompt, goes through ProcessResult, which decides whether the activity closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Icon = "@drawable/icon",Label = "CryoBatchActivity", MainLauncher = false,
    ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class CryoBatchActivity : LNGActivity
    {
        /// <summary>
        /// Taken from the factory when the activity object is constructed, before OnCreate runs.
        /// </summary>
        private ILNGController cryoBatchController = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.CryoBatch);
        private TextView errMsgOfBatch, errMsgConfirmExpiryDate;
        private EditText expiryDateReading, confirmExpiryDateReading;
        private EditText etConfirmBatchNumber, etCurrentBatchNumber;

        public override void OnBackPressed()
        {
            try
            {
                // The controller event runs only after the user answers Yes. Its result is handled
                // like a Save result, so a Cancelled reply closes the activity with the code the
                // controller supplies.
                ShowPopupYesNo(Resource.String.NavigateBackMessage, async (s, e) =>
                  {
                      ProcessResult(await cryoBatchController.ProcessUserEvent(0, 1, null));
                  });

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.crybatch);
                etCurrentBatchNumber = FindViewById<EditText>(Resource.Id.cryOldBatchNo);
                etConfirmBatchNumber = FindViewById<EditText>(Resource.Id.cryConfirmBatchNo);
                expiryDateReading = FindViewById<EditText>(Resource.Id.expirydatereading);
                confirmExpiryDateReading = FindViewById<EditText>(Resource.Id.confirmexpirydatereading);
                // Disabled so the expiry dates can only be set through the picker callbacks, which
                // write the formatted text.
                expiryDateReading.Enabled = false;
                confirmExpiryDateReading.Enabled = false;
                errMsgOfBatch = FindViewById<TextView>(Resource.Id.errMsgOfBatch);
                errMsgConfirmExpiryDate = FindViewById<TextView>(Resource.Id.errMsgConfirmExpiryDate);
                var dateTimePicker = FindViewById<ImageButton>(Resource.Id.dateTimePicker);
                var cnfmExpiryDateTimePicker = FindViewById<ImageButton>(Resource.Id.cnfmexpdateTimePicker);
                expiryDateReading.Text = string.Empty;
                confirmExpiryDateReading.Text = string.Empty;
                etConfirmBatchNumber.Text = string.Empty;
                etCurrentBatchNumber.Text = string.Empty;
                dateTimePicker.Click += DateTimePicker_Click;
                cnfmExpiryDateTimePicker.Click += ConfirmDateTimePicker_Click;
                // Runs on both gaining and losing focus; once applied, the password transformation
                // stays on the field.
                expiryDateReading.FocusChange += ((sender, e) =>
                {
                    TransformToHiddenForm(expiryDateReading);
                });
                etCurrentBatchNumber.FocusChange += ((sender, e) =>
                {
                    TransformToHiddenForm(etCurrentBatchNumber);
                });
                etConfirmBatchNumber.FocusChange += ((sender, e) =>
                {
                    try
                    {
                        // Leaving the confirm field compares both batch numbers; entering it
                        // clears the batch error and the expiry error together.
                        if (!e.HasFocus)
                        {
                            ValidateBatchNumber(etCurrentBatchNumber.Text, etConfirmBatchNumber.Text);
                        }
                        else
                        {
                            errMsgOfBatch.Text = string.Empty;
                            errMsgOfBatch.Visibility = ViewStates.Invisible;
                            errMsgConfirmExpiryDate.Text = string.Empty;
                            errMsgConfirmExpiryDate.Visibility = ViewStates.Invisible;
                        }
                    }
                    catch (Exception ex)
                    {
                        NGLog.Logger().Error(ex, "Exception");
                    }
                });
                confirmExpiryDateReading.FocusChange += ((sender, e) =>
                {
                    try
                    {
                        if (!e.HasFocus)
                        {
                            ValidateExpiryDate(expiryDateReading.Text, confirmExpiryDateReading.Text);
                        }
                    }
                    catch (Exception ex)
                    {
                        NGLog.Logger().Error(ex, "Exception");
                    }
                });
                FindViewById<Button>(Resource.Id.btnSave).Click += ButtonSave;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        private void DateTimePicker_Click(object sender, EventArgs e)
        {
            try
            {
                // ValidateBatchNumber returns true on a mismatch, so the picker opens only when
                // both batch numbers are equal, including when both are empty.
                if (!ValidateBatchNumber(etCurrentBatchNumber.Text, etConfirmBatchNumber.Text))
                {
                    DatePickerFragment.NewInstance(delegate (DateTime date)
               {
                   expiryDateReading.Text = GetDateInCurrentStringFormat(date);
               }).Show(FragmentManager, DatePickerFragment.TAG);
                    // Masks the field right after the picker is shown; the chosen date is written
                    // later by the callback, into the already masked field.
                    TransformToHiddenForm(expiryDateReading);
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged at information level with only the message, unlike the
                // error logging elsewhere in the activity.
                NGLog.Logger().Information(ex.Message);
            }
        }
        private void ConfirmDateTimePicker_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateBatchNumber(etCurrentBatchNumber.Text, etConfirmBatchNumber.Text))
                {
                    DatePickerFragment.NewInstance(delegate (DateTime date)
               {
                   confirmExpiryDateReading.Text = GetDateInCurrentStringFormat(date);
               }).Show(FragmentManager, DatePickerFragment.TAG);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Information(ex.Message);
            }
         }
        /// <summary>
        /// Returns true when the two texts differ, after playing a warning sound and showing the
        /// error label. Returns false and hides the label when they match. The comparison is
        /// ordinal and case-sensitive.
        /// </summary>
        private bool ValidateExpiryDate(string expiry, string confirmExpiry)
        {
            if (!expiry.Equals(confirmExpiry))
            {
                CommonBase.playRumble(CommonBase.Sound.OddSound);
                errMsgConfirmExpiryDate.Text = string.Empty;
                errMsgConfirmExpiryDate.Text = LNGResourceManager.Instance.GetString("ExpiryDateErrMsg");
                errMsgConfirmExpiryDate.Visibility = ViewStates.Visible;
                return true;
            }
            errMsgConfirmExpiryDate.Text = string.Empty;
            errMsgConfirmExpiryDate.Visibility = ViewStates.Invisible;
            return false;
        }
        /// <summary>
        /// Same contract as ValidateExpiryDate for the batch pair: true means a mismatch with a
        /// visible error, false means equal. Two empty fields count as equal.
        /// </summary>
        private bool ValidateBatchNumber(string batch, string confirmbatch)
        {
            if (!batch.Equals(confirmbatch))
            {
                CommonBase.playRumble(CommonBase.Sound.OddSound);
                errMsgOfBatch.Text = string.Empty;
                errMsgOfBatch.Text = LNGResourceManager.Instance.GetString("ErrMsgOnBatch");
                errMsgOfBatch.Visibility = ViewStates.Visible;
                return true;
            }
            errMsgOfBatch.Text = string.Empty;
            errMsgOfBatch.Visibility = ViewStates.Invisible;
            return false;
        }
        private string GetDateInCurrentStringFormat(DateTime datetime)
        {
            // Only the locale's language is used, so the region's own pattern is ignored; the
            // culture for that language supplies the short date pattern.
            string datePattern = new CultureInfo(this.Resources.Configuration.Locale.Language).DateTimeFormat.ShortDatePattern;
            // Single-digit month and day patterns are widened so every date has a fixed width; for
            // example, month 3, day 5 gives 03/05/ followed by the year instead of 3/5/. Other
            // patterns are used unchanged.
            if (datePattern == "M/d/yyyy")
            {
                datePattern = "MM/dd/yyyy";
            }
            if (datePattern == "d/M/yyyy")
            {
                datePattern = "dd/MM/yyyy";
            }
            // With the invariant culture, each '/' in the pattern is written as a literal slash
            // rather than the locale's separator.
            return datetime.ToString(datePattern, CultureInfo.InvariantCulture);
        }
        private void TransformToHiddenForm(EditText hideField)
        {
            hideField.TransformationMethod = PasswordTransformationMethod.Instance;
        }
        /// <summary>
        /// Places the drawable in the end slot of the relative compound drawables (start, top, end,
        /// bottom) and attaches an OnDrawableTouchListener to the field.
        /// </summary>
        private static void Hide(EditText control)
        {
            control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.ic_action_hide_pwd1, 0);
            control.SetOnTouchListener(new OnDrawableTouchListener());
        }
        private async void ButtonSave(object sender, EventArgs e)
        {
            // Checks run in this order: expiry match, then mandatory fields, then batch match. Two
            // empty expiry fields are equal and pass the first check, so the mandatory check is
            // what catches them.
            if (!ValidateExpiryDate(expiryDateReading.Text, confirmExpiryDateReading.Text))
            {
                if (string.IsNullOrEmpty(etCurrentBatchNumber.Text) || string.IsNullOrEmpty(etConfirmBatchNumber.Text) || string.IsNullOrEmpty(expiryDateReading.Text) || string.IsNullOrEmpty(confirmExpiryDateReading.Text))
                {
                    CommonBase.playRumble(CommonBase.Sound.OddSound);
                    ShowPopupOk(LNGResourceManager.Instance.GetString("AllFieldsareMandatoryMessage"));
                }
                else if (!ValidateBatchNumber(etCurrentBatchNumber.Text, etConfirmBatchNumber.Text))
                {
                    Dictionary<string, object> cryoBatch = new Dictionary<string, object>();
                    cryoBatch.Add("batch", etCurrentBatchNumber.Text);
                    cryoBatch.Add("confirmBatch", etConfirmBatchNumber.Text);
                    cryoBatch.Add("expiry", expiryDateReading.Text);
                    cryoBatch.Add("confirmExpiry", confirmExpiryDateReading.Text);
                    // Sent through GetController(); the dictionary keys are batch, confirmBatch,
                    // expiry and confirmExpiry.
                    LNGControllerResult res = await GetController().ProcessUserEvent((int)ILNGController.NGEvents.Save, 0, cryoBatch);
                    ProcessResult(res);
                }
            }
        }
        private void ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                Toast.MakeText(this, LNGResourceManager.Instance.GetString("DataSavedSuccessfully"), ToastLength.Long).Show();
                Finish(ProcessFlowConstants.actionResultCode.OK);
            }
            else if (result.Result == LNGControllerResult.ResultCode.Failed)
            {
                CommonBase.playRumble(CommonBase.Sound.OddSound);
                ShowPopupOk(result.Data as string);
            }
            else if (result.Result == LNGControllerResult.ResultCode.Cancelled)
            {
                // result.Data must hold a boxed actionResultCode here, or the cast throws. Any
                // other result code is ignored and the activity stays open.
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
        }
}
}
