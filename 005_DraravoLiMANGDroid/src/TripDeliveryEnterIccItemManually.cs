/*
 * Dialog fragment for typing an ICC item by hand: barcode, an optional confirmation barcode,
 * material number and, when asked for, batch. NewInstance stores the calling activity in a static
 * field, and every handler goes through it for configuration, validation and barcode processing.
 * UpdateControls fills in keypad types and confirmation visibility from the configuration after
 * the view is shown. The focus-change handlers check fields as the user leaves them, while
 * SaveManualData runs the full validation and either processes the barcode and closes the dialog,
 * or marks the field the failure is assigned to.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Enter ICC item manually.
    /// </summary>
    public class TripDeliveryEnterIccItemManually : LNGFragment
    {
        /// <summary>
        /// Static, so it is shared by all instances, and each call to NewInstance replaces it. All
        /// handlers use whichever activity was passed in most recently.
        /// </summary>
        private static TripDeliveryProcessing activity;
        private Android.Widget.EditText barcodeEntry;
        private Android.Widget.EditText barcodeConEntry;
        private Android.Widget.EditText materialEntry;
        private Android.Widget.EditText batchEntry;
        private Android.Widget.TextView reEnterCode;
        private Android.Widget.TextView barcodeErrTxt, barcodeConErrTxt, materialErrTxt, batchErrTxt, batchLblTxt;
        private bool isReturn;
        /// <summary>
        /// Set only from configuration in UpdateControls. It stays false if configuration loading
        /// fails, and it decides whether SaveManualData asks for the confirmation field to match.
        /// </summary>
        private bool isConfirmRequired;
        private bool isImpress;
        /// <summary>
        /// Prefills the material field when the view is created. It is set by NewInstance, not read
        /// back from the field.
        /// </summary>
        private string materialNumber = string.Empty;

        /// <summary>
        /// Display an instance of itself.
        /// </summary>
        /// <returns>An instance of itself.</returns>
        /// <param name="act">Parent activity.</param>
        /// <param name="materialNum">Material number</param>
        /// <param name="returnItem">Whether it is a return request, otherwise it is a supply request.</param>
        public static TripDeliveryEnterIccItemManually NewInstance(TripDeliveryProcessing act, string materialNum, bool returnItem, bool isImpress=false)
        {
            TripDeliveryEnterIccItemManually frag = null;
            try
            {
                // Exceptions are only logged, so the caller can receive null if construction
                // itself fails.
                activity = act;
                frag = new TripDeliveryEnterIccItemManually();
                frag.materialNumber = materialNum;
                frag.isReturn = returnItem;
                frag.isImpress = isImpress;
            }
            catch (Exception ex)
            {
                NGLog.Logger("NewInstance", "TripDeliveryEnterIccItemManually.cs", 51).Error(ex, "Exception");
            }
            return frag;
        }

        /// <summary>
        /// Sets the dialog style.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // Applies the dialog style here because a DialogFragment's style only takes effect
                // when it is set before the dialog is created.
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.LNGDialog);
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreate", "TripDeliveryEnterIccItemManually.cs", 70).Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="inflater">Inflater.</param>
        /// <param name="container">Container.</param>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                view = inflater.Inflate(Resource.Layout.trip_delivery_enter_icc, container, false);
                Android.Widget.Button saveBtn = view.FindViewById<Button>(Resource.Id.ok_manual_iccbtn);
                // Loads the bold font from the app's assets each time the view is created.
                saveBtn.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                saveBtn.Click += new System.EventHandler(SaveManualData);

                barcodeEntry = view.FindViewById<EditText>(Resource.Id.barcodeEntry);
                // Long press is disabled and selection actions go to TextEditorCallBack on both
                // barcode fields. Together with the clipboard reset in OnStart, this limits how
                // text gets into them.
                barcodeEntry.LongClickable = false;
                barcodeEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();
                barcodeEntry.TextChanged += BarcodeEntry_TextChanged;
                barcodeEntry.FocusChange += BarcodeEntry_FocusChange;

                barcodeConEntry = view.FindViewById<EditText>(Resource.Id.barcodeConEntry);
                barcodeConEntry.LongClickable = false;
                barcodeConEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();
                barcodeConEntry.TextChanged += BarcodeConEntry_TextChanged;
                barcodeConEntry.FocusChange += BarcodeConEntry_FocusChange;

                materialEntry = view.FindViewById<EditText>(Resource.Id.materialEntry);
                // The field stays editable, so the user can change the prefilled material number.
                materialEntry.Text = materialNumber;
                materialEntry.Enabled = true;

                barcodeErrTxt = view.FindViewById<TextView>(Resource.Id.barcodeErrTxt);
                barcodeConErrTxt = view.FindViewById<TextView>(Resource.Id.barcodeConErrTxt);
                materialErrTxt = view.FindViewById<TextView>(Resource.Id.materialErrTxt);
                reEnterCode = view.FindViewById<TextView>(Resource.Id.reEnterCode);

                batchEntry = view.FindViewById<EditText>(Resource.Id.batchEntry);
                batchErrTxt = view.FindViewById<TextView>(Resource.Id.batchErrTxt);
                batchLblTxt = view.FindViewById<TextView>(Resource.Id.batchLblTxt);

                batchEntry.FocusChange += BatchEntry_FocusChange;
                // Async void and not awaited, so the view is returned before configuration
                // arrives. Input types and confirmation visibility change a moment after the
                // dialog appears.
                UpdateControls();

                var closeImageButton = view.FindViewById<ImageButton>(Resource.Id.CloseButtonEnterManualItemDialog);
                closeImageButton.Click += (s, e) =>
                {
                    // Closing without saving still hands control back to the scanner.
                    activity.OnResumeScanner();
                    this.Finish();
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreateView", "TripDeliveryEnterIccItemManually.cs", 124).Error(ex, "Exception");
            }
            return view;
        }

        private void BatchEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Only marks an error when focus leaves an empty batch field. It never clears the
            // mark, so the error stays until the look is reset elsewhere.
            if (!e.HasFocus && string.IsNullOrEmpty(batchEntry.Text))
            {
                batchEntry.SetBackgroundResource(Resource.Drawable.editbox_background_error);
                batchErrTxt.Visibility = ViewStates.Visible;
            }
        }

        private void BarcodeConEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Checked only when focus leaves the confirmation field. An empty confirmation gives
            // the ConfirmationBarcode message, and a mismatch gives the not-matched message. For
            // example, 123 against 124 gives the mismatch message.
            if (!e.HasFocus)
            {
                var message = string.Empty;
                if(!string.IsNullOrEmpty(barcodeConEntry.Text))
                {
                    if(barcodeEntry.Text != barcodeConEntry.Text)
                    {
                        message = Resources.GetString(Resource.String.ConfirmationBarcodeNotMatched);
                    }
                }
                else
                {
                    message = Resources.GetString(Resource.String.ConfirmationBarcode);
                }
                if (!string.IsNullOrEmpty(message))
                {
                    // Both fields are cleared before the error is shown because clearing the text
                    // raises the TextChanged handlers, which hide the error text and reset the
                    // background. In the other order, the error would vanish at once.
                    barcodeEntry.Text = string.Empty;
                    barcodeConEntry.Text = string.Empty;
                    barcodeConEntry.SetBackgroundResource(Resource.Drawable.editbox_background_error);
                    barcodeConErrTxt.Visibility = ViewStates.Visible;
                    barcodeConErrTxt.Text = message;
                }
            }
        }

        /// <summary>
        /// Updates the controls according to the configuration values.
        /// </summary>
        private async void UpdateControls()
        {
            bool toggleKeypad = false;
            bool toggleMaterialKeypad = false;
            // A failed configuration call leaves both keypad flags false, so every field falls
            // back to the text keypad, and isConfirmRequired keeps its earlier value.
            var ret = await activity.GetConfiguration();
            if (ret.Result == LNGControllerResult.ResultCode.Success)
            {
                var res = ret.Data as Dictionary<string, object>;
                toggleKeypad = Convert.ToBoolean(res["ToggleKeypad"]);
                toggleMaterialKeypad = Convert.ToBoolean(res["ToggleMaterialKeypad"]);
                isConfirmRequired = Convert.ToBoolean(res["isConfirmRequired"]);
            }
            if (toggleKeypad)
            {
                // A number keypad with suggestions off on both barcode fields. Otherwise a text
                // keypad, also without suggestions.
                barcodeEntry.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.TextFlagNoSuggestions;
                barcodeConEntry.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
            else
            {
                barcodeConEntry.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
                barcodeEntry.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
            if (toggleMaterialKeypad)
            {
                materialEntry.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
            else
            {
                materialEntry.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
            if (isConfirmRequired)
            {
                // Gone instead of Invisible, so a hidden confirmation row takes no space in the
                // layout.
                barcodeConEntry.Visibility = ViewStates.Visible;
                reEnterCode.Visibility = ViewStates.Visible;
            }
            else
            {
                barcodeConEntry.Visibility = ViewStates.Gone;
                reEnterCode.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Saves manually entered data.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private async void SaveManualData(object sender, EventArgs e)
        {
            // The batch field only counts once it has been made visible, which happens after a
            // BatchMissing result on a supply item. An empty visible batch stops the save before
            // any validation.
            if (batchEntry.Visibility == ViewStates.Visible && string.IsNullOrEmpty(batchEntry.Text))
            {
                batchErrTxt.Visibility = ViewStates.Visible;
                batchEntry.SetBackgroundResource(Resource.Drawable.editbox_background_error);
                return;
            }
            // The barcodes and material are passed untrimmed here, but ProcessBarcode receives
            // trimmed values, so a value with surrounding spaces is validated in a different form
            // from the one processed.
            var validationResult = activity.ValidateUserInput(barcodeEntry.Text, barcodeConEntry.Text, isConfirmRequired, materialEntry.Text, batchEntry.Text.Trim());
            var direction = isReturn ? "Return" : "Supply";
            if (validationResult.Result == LNGControllerResult.ResultCode.Success)
            {
                // The dialog closes first, and only then is the barcode processed and the scanner
                // resumed. The field values are read from the views after Finish.
                this.Finish();
                await activity.ProcessBarcode(barcodeEntry.Text.Trim(), 0, materialEntry.Text.Trim(), batchEntry.Text.Trim(), true);
                NGLog.Logger("SaveManualData", "TripDeliveryEnterIccItemManually.cs", 224).Information($"Barcode {barcodeEntry.Text.Trim()} is manually added against Material {materialEntry.Text.Trim()} in {direction} section");
                activity.OnResumeScanner();
            }
            else if (validationResult.Result == LNGControllerResult.ResultCode.BatchMissing && direction == "Supply")
            {
                batchEntry.Visibility = ViewStates.Visible;
                batchLblTxt.Visibility = ViewStates.Visible;
            }
            else if (validationResult.Result == LNGControllerResult.ResultCode.Failed)
            {
                var res = validationResult.Data as Dictionary<string, object>;
                // The controller names the failing field in Owner. It is compared with the
                // TripUIViewHolder enum names to choose which field gets the error look, message
                // and focus.
                if (validationResult.Owner == TripDeliveryController.TripUIViewHolder.BarCodeEntry.ToString())
                {
                    barcodeEntry.SetBackgroundResource(Resource.Drawable.editbox_background_error);
                    barcodeErrTxt.Text = res["ErrorMsg"] as string;
                    barcodeErrTxt.Visibility = ViewStates.Visible;
                    barcodeEntry.RequestFocus();
                }
                else if (validationResult.Owner == TripDeliveryController.TripUIViewHolder.BarCodeConEntry.ToString())
                {
                    barcodeConEntry.SetBackgroundResource(Resource.Drawable.editbox_background_error);
                    barcodeConErrTxt.Text = res["ErrorMsg"] as string;
                    barcodeConErrTxt.Visibility = ViewStates.Visible;
                    barcodeConEntry.RequestFocus();
                }
                else if(validationResult.Owner == TripDeliveryController.TripUIViewHolder.materialEntry.ToString())
                {
                    materialEntry.SetBackgroundResource(Resource.Drawable.editbox_background_error);
                    // The material field is cleared after its error look is set. It has no
                    // TextChanged handler, so clearing it does not reset that look.
                    materialEntry.Text = string.Empty;
                    materialEntry.RequestFocus();
                    materialErrTxt.Visibility = ViewStates.Visible;
                    materialErrTxt.Text = res["ErrorMsg"] as string;
                }
            }

        }
        private void BarcodeEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Validates the barcode as soon as focus leaves the field, before any save, using the
            // fragment's supply or return direction.
            var ctrl = sender as EditText;
            if (!e.HasFocus)
            {
                
                var ret = activity.ValidateBarcode(ctrl.Text, isReturn, false);
                var res = ret.Data as Dictionary<string, object>;
                if (ret.Result == LNGControllerResult.ResultCode.Success)
                {
                    // Duplicate barcode
                    if (Convert.ToBoolean(res["IsDuplicateBarcode"]))
                    {
                        CommonBase.playRumble(CommonBase.Sound.FalseBeep);
                        barcodeEntry.Text = string.Empty;
                        barcodeEntry.SetBackgroundResource(Resource.Drawable.editbox_background_error);
                        barcodeErrTxt.Text = LNGResourceManager.Instance.GetString("BarcodeMessage"); ;
                        barcodeErrTxt.Visibility = ViewStates.Visible;
                        return;
                    }
                    else if(!string.IsNullOrEmpty(res["ValidationMsg"] as string))
                    {
                        // A non-empty ValidationMsg on a successful check masks the entered
                        // barcode while the field is unfocused. The text is shown again when focus
                        // returns.
                        barcodeEntry.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
                    }
                }
                // validation error
                if (ret.Result == LNGControllerResult.ResultCode.Failed)
                {
                    CommonBase.playRumble(CommonBase.Sound.FalseBeep);
                    barcodeEntry.Text = string.Empty;
                    barcodeEntry.SetBackgroundResource(Resource.Drawable.editbox_background_error);
                    barcodeErrTxt.Text = res["ValidationMsg"] as string;
                    barcodeErrTxt.Visibility = ViewStates.Visible;
                    return;
                }

            }
            else
            {
                // Taking focus back removes the password masking, so the user sees the barcode
                // while editing it.
                barcodeEntry.TransformationMethod = Android.Text.Method.HideReturnsTransformationMethod.Instance;            }
        }
        public override void OnStart()
        {
            try
            {
                base.OnStart();
                if (this.Dialog != null)
                {
                    // Sizes the dialog to the full screen width and the screen height minus 260
                    // px. For example, a 1280 px tall screen gives a 1020 px dialog.
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels,
                                            Resources.DisplayMetrics.HeightPixels - 260);
                }

                // Empty clipboard
                Android.Content.ClipboardManager clipboard = (Android.Content.ClipboardManager)Activity.GetSystemService(Android.Content.Context.ClipboardService);
                // Replaces the clipboard contents with an empty plain-text clip each time the
                // dialog starts, so anything copied earlier is no longer available to paste.
                Android.Content.ClipData clip = Android.Content.ClipData.NewPlainText(string.Empty, string.Empty);
                clipboard.PrimaryClip = clip;
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnStart", "TripDeliveryEnterIccItemManually.cs", 320).Error(ex, "Exception");
            }
        }

        private void BarcodeConEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Both branches do the same thing: any edit, focused or not, clears the confirmation
            // error. Invisible keeps the error row's space, so the layout does not jump.
            if (barcodeConEntry != null)
            {
                if (barcodeConEntry.HasFocus)
                {
                    barcodeConErrTxt.Error = null;
                    barcodeConErrTxt.Visibility = ViewStates.Invisible;
                    barcodeConEntry.SetBackgroundResource(Resource.Drawable.editbox_border_background);
                }
                else
                {
                    barcodeConErrTxt.Error = null;
                    barcodeConErrTxt.Visibility = ViewStates.Invisible;
                    barcodeConEntry.SetBackgroundResource(Resource.Drawable.editbox_border_background);
                }
            }
        }

        /// <summary>
        /// As with the confirmation field, both branches reset the barcode error the same way,
        /// whether or not the field has focus.
        /// </summary>
        private void BarcodeEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (!barcodeEntry.HasFocus)
            {
                barcodeErrTxt.Error = null;
                barcodeErrTxt.Visibility = ViewStates.Invisible;
                barcodeEntry.SetBackgroundResource(Resource.Drawable.editbox_border_background);
            }
            else
            {
                barcodeErrTxt.Error = null;
                barcodeErrTxt.Visibility = ViewStates.Invisible;
                barcodeEntry.SetBackgroundResource(Resource.Drawable.editbox_border_background);
            }
        }
    }
}
