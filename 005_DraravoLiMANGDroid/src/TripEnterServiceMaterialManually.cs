/*
 * A dialog fragment where the driver enters or scans a service-material barcode and a current
 * meter reading, then hands them to the owning TripDeliveryProcessing activity. Leaving the
 * barcode field, or a hardware scan, sends the code to the activity's ValidateConcentratorBarcode.
 * On success, a typed code is masked and must be typed again to match, while a scanned code hides
 * the confirmation fields and fetches the previous meter reading. The isScanClicked and isScanned
 * flags carry the typed-or-scanned state between the focus, scan and save handlers. Saving checks
 * required fields and, unless this is a concentrator install, the meter order, then closes the
 * dialog and calls ProcessConcentratorBarcode.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Text;
using Android.Graphics;
using Android.Text.Method;
using Android.Content;
using Android.Views.InputMethods;
using Android.Media;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.CommonBase;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Screen that lets the driver enter the barcode of a service material manually, validates it,
    /// shows the previous meter reading and records the current meter reading for a supply or return.
    /// </summary>
    public class TripEnterServiceMaterialManually : LNGFragment
    {
        /// <summary>
        /// Shown in the header and passed with the barcode to ProcessConcentratorBarcode;
        /// materialDesc is only displayed.
        /// </summary>
        private string materialNumber = string.Empty;
        private string materialDesc = string.Empty;
        /// <summary>
        /// Static, so every instance uses the activity given to the most recent NewInstance call.
        /// </summary>
        private static TripDeliveryProcessing activity;

        private TextView materialNumberTxt;
        private TextView materialDescTxt;

        private EditText barcodeEntry;
        private EditText reEnterBarcode;
        private EditText previousMeterReading;
        private EditText currentMeterReading;

        private TextView barcodeErrTxt;
        private TextView reEnterBarcodeTxt;
        private TextView reEnterBarcodeErrTxt;
        private TextView previousMeterReadingErrTxt;
        private TextView previousMeterReadingTxt;
        private TextView currentMeterReadingErrTxt;

        /// <summary>
        /// Only chooses the "Return" or "Supply" wording in the log line written by
        /// ProcessConcentrator.
        /// </summary>
        bool isReturn = false;
        bool isConcentraterInstall = false;
        /// <summary>
        /// Passed to ProcessConcentratorBarcode: 1 after a scanned code passes validation, 0 after
        /// a typed one.
        /// </summary>
        int isScanned = 0;
        /// <summary>
        /// True from the moment ProcessBarcode receives a hardware scan until ProcessBarcodeData
        /// finishes a Success or ValidationError result. While it is set, the focus handler neither
        /// validates again nor clears the confirmation field.
        /// </summary>
        bool isScanClicked = false;

        /// <summary>
        /// Used in place of a constructor so the activity, material and mode are copied in before
        /// the view is built. If anything throws, the error is logged and null is returned.
        /// </summary>
        public static TripEnterServiceMaterialManually NewInstance(TripDeliveryProcessing act, string materialNum, string materialDesc
            , bool returnItem, bool isConcentraterInstall)
        {
            TripEnterServiceMaterialManually frag = null;

            try
            {
                activity = act;
                frag = new TripEnterServiceMaterialManually();
                frag.materialNumber = materialNum;
                frag.materialDesc = materialDesc;
                frag.isReturn = returnItem;
                frag.isConcentraterInstall = isConcentraterInstall;
            }
            catch (Exception Ex)
            {
                NGLog.Logger().Error(Ex, "Exception");
            }

            return frag;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.CoolDialog);
            }
            catch (Exception Ex)
            {
                NGLog.Logger().Error(Ex, "Exception");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                view = inflater.Inflate(Resource.Layout.fragment_trip_enter_service_manually, container, false);

                Button save = view.FindViewById<Button>(Resource.Id.submitManualBtn);
                ((TextView)save).Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                save.Click += SaveManualData;

                ImageButton barcodeBtn = (ImageButton)view.FindViewById<ImageButton>(Resource.Id.scanner0Btn);
                // The on-screen scan button appears only when the scanner reports a UI; hardware
                // scans still arrive through ProcessBarcode once registered on the next line.
                barcodeBtn.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                RegisterForBarcodes();

                barcodeBtn.Click += (s, e) =>
                {
                    Scan();
                };             

                materialNumberTxt = view.FindViewById<TextView>(Resource.Id.materialNumberEnterTxt);
                materialDescTxt = view.FindViewById<TextView>(Resource.Id.materialDescEnterTxt);

                materialNumberTxt.Text = this.materialNumber;
                materialDescTxt.Text = this.materialDesc;

                barcodeEntry = view.FindViewById<EditText>(Resource.Id.barcodeEntry0Txt);
                barcodeEntry.LongClickable = false;
                barcodeEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();
                barcodeEntry.TextChanged += BarcodeEntry_TextChanged;
                barcodeEntry.FocusChange += BarcodeEntry_FocusChange;

                reEnterBarcode = view.FindViewById<EditText>(Resource.Id.reEnterBarcodeTxt);
                reEnterBarcode.LongClickable = false;
                reEnterBarcode.CustomSelectionActionModeCallback = new TextEditorCallBack();
                reEnterBarcode.TextChanged += Re_EnterBarcode_TextChanged;
                reEnterBarcode.FocusChange += Re_EnterBarcode_FocusChange;

                previousMeterReading = view.FindViewById<EditText>(Resource.Id.previousMeterEnterTxt);
                previousMeterReadingTxt = view.FindViewById<TextView>(Resource.Id.previousMeterTitleLbl);
                previousMeterReadingErrTxt = view.FindViewById<TextView>(Resource.Id.previousMeterErrorTxt);
                barcodeErrTxt = view.FindViewById<TextView>(Resource.Id.barcodeSecErrorTxt);
                reEnterBarcodeErrTxt = view.FindViewById<TextView>(Resource.Id.reEnterBarcodeErrorTxt);
                currentMeterReadingErrTxt = view.FindViewById<TextView>(Resource.Id.currentMeterErrorTxt);
                reEnterBarcodeTxt = view.FindViewById<TextView>(Resource.Id.reEnterBarcodeLbl);


                // A concentrator install has no previous reading, so those views take no layout
                // space. Otherwise the field is read-only and is filled by ProcessBarcodeData.
                if (isConcentraterInstall)
                    HideView(previousMeterReading, previousMeterReadingTxt, previousMeterReadingErrTxt);
                else
                {
                    ((TextView)previousMeterReading).Enabled = false;
                    ((TextView)previousMeterReading).SetBackgroundColor(new Color(228, 236, 238));
                }

                currentMeterReading = view.FindViewById<EditText>(Resource.Id.currentMeterEnterTxt);
                currentMeterReading.LongClickable = false;
                currentMeterReading.CustomSelectionActionModeCallback = new TextEditorCallBack();
                currentMeterReading.TextChanged += CurrentMeterReading_TextChanged;
                currentMeterReading.LongClickable = false;
                currentMeterReading.CustomSelectionActionModeCallback = new TextEditorCallBack();

                // Async void and not awaited, so the input types can change after this method has
                // already returned the view.
                UpdateControls();

                ImageButton imageBackBtn = view.FindViewById<ImageButton>(Resource.Id.imgBackBtn);
                // Barcode delivery goes back to the activity before the dialog closes, the same
                // handover ProcessConcentrator makes after saving.
                imageBackBtn.Click += (s, e) =>
                {
                    DeregisterForBarcodes();
                    activity.OnResumeScanner();
                    Finish(null);
                };
            }
            catch (Exception Ex)
            {
                NGLog.Logger().Error(Ex, "Exception");
            }
            return view;
        }

        /// <summary>
        /// Both branches do the same thing: any edit clears the mandatory-field error and the red
        /// border that SaveManualData sets.
        /// </summary>
        private void CurrentMeterReading_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (currentMeterReading != null)
            {
                if (currentMeterReading.HasFocus)
                {
                    currentMeterReadingErrTxt.Error = null;
                    currentMeterReadingErrTxt.Visibility = ViewStates.Invisible;
                    currentMeterReading.SetBackgroundResource(Resource.Drawable.border1px_gray_fill);
                }
                else
                {
                    currentMeterReadingErrTxt.Error = null;
                    currentMeterReadingErrTxt.Visibility = ViewStates.Invisible;
                    currentMeterReading.SetBackgroundResource(Resource.Drawable.border1px_gray_fill);
                }
            }
        }

        private void HideView(EditText input, TextView label, TextView errorLabel)
        {
            // Gone, not Invisible, so the layout closes the gap the three views leave.
            input.Visibility = errorLabel.Visibility = label.Visibility = ViewStates.Gone;
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // Set before switching to the UI thread, so ProcessBarcodeData and the focus
                // handler see the code as scanned.
                isScanClicked = true;
                Activity.RunOnUiThread(async () =>
                {
                    if (!string.IsNullOrEmpty(barcode.Content))
                    {
                        // Uppercased here because SetText in ProcessBarcodeData uses this value as
                        // given, and the validator receives the same text.
                        await ProcessBarcodeData(barcode.Content.ToUpper());
                    }

                    // Runs even when the scan had no content, so the scanner is always re-armed.
                    ContinueWithBarcodeScanning();
                });
            }
            catch (Exception Ex)
            {
                NGLog.Logger().Error(Ex, "Exception");
            }
        }

        private async Task ProcessBarcodeData(string barcode)
        {
            if (!string.IsNullOrEmpty(barcode))
            {
                // Fires BarcodeEntry_TextChanged, which clears any earlier barcode error and moves
                // the cursor to the end.
                barcodeEntry.SetText(barcode, TextView.BufferType.Normal);
                // For a scan, isScanClicked is already set, so the focus-loss event this causes
                // does not validate the code a second time.
                if (barcodeEntry.HasFocus)
                    barcodeEntry.ClearFocus();

                // The Success result carries a dictionary with IsDuplicateBarcode, UnknownBarcode,
                // AssigenedToDifferentCustomer and ValidationMsg. A ValidationError result uses
                // only ValidationMsg.
                LNGControllerResult response = activity.ValidateConcentratorBarcode(barcode, true, isConcentraterInstall);
                Dictionary<string, object> responseData = response.Data as Dictionary<string, object>;

                //Barcode
                if (response.Result == LNGControllerResult.ResultCode.Success)
                {
                    bool isDuplicate = Convert.ToBoolean(responseData["IsDuplicateBarcode"]);
                    bool unknownBarcode = Convert.ToBoolean(responseData["UnknownBarcode"]);
                    bool assignedToDifferentCus = Convert.ToBoolean(responseData["AssigenedToDifferentCustomer"]);
                    // The two popups below are separate checks, so a code that is both unknown and
                    // assigned elsewhere raises both. Their second-position handler is null, so
                    // only the third one clears the barcode and previous reading.
                    if (unknownBarcode)
                    {
                        ShowPopupYesNo(Resource.String.unregisteredtankdesp, null, (s, ev) =>
                        {
                            barcodeEntry.Text = string.Empty;
                            barcodeEntry.SetBackgroundResource(Resource.Drawable.border1px_red_fill_error);
                            previousMeterReading.Text = string.Empty;
                        });
                    }
                    if (assignedToDifferentCus)
                    {
                        ShowPopupYesNo(Resource.String.material_tank_assigned_other_cus, null, (s, ev) =>
                        {
                            barcodeEntry.Text = string.Empty;
                            barcodeEntry.SetBackgroundResource(Resource.Drawable.border1px_red_fill_error);
                            previousMeterReading.Text = string.Empty;
                        });
                    }

                    if (isDuplicate)
                    {
                        CommonBase.playRumble(Sound.Error);
                        // The text must be cleared before the red border and error are set,
                        // because clearing fires BarcodeEntry_TextChanged, which resets them to
                        // grey and hidden.
                        barcodeEntry.Text = string.Empty;
                        barcodeEntry.SetBackgroundResource(Resource.Drawable.border1px_red_fill_error);
                        barcodeErrTxt.Text = LNGResourceManager.Instance.GetString("BarcodeMessage");
                        barcodeErrTxt.Visibility = ViewStates.Visible;
                        previousMeterReading.Text = string.Empty;
                    }
                    else if (!string.IsNullOrEmpty(responseData["ValidationMsg"] as string))
                    {
                        // A typed code is masked, so the driver must type it again from memory
                        // into the confirmation field. A scanned code needs no confirmation.
                        if (!isScanClicked)
                        {
                            barcodeEntry.TransformationMethod = PasswordTransformationMethod.Instance;
                            isScanned = 0;
                            isScanClicked = false;
                        }
                        else
                        {
                            HideView(reEnterBarcode, reEnterBarcodeTxt, reEnterBarcodeErrTxt);
                            isScanned = 1;
                        }

                        // The previous reading is loaded only in this branch, when validation
                        // succeeded with a non-empty ValidationMsg.
                        previousMeterReading.Text = await activity.GetPreviousMeterReading(barcode);
                    }
                    // Cleared only after a Success or ValidationError result, so the next focus
                    // loss is treated as typed input again.
                    isScanClicked = false;
                }
                else if (response.Result == LNGControllerResult.ResultCode.ValidationError)
                {
                    // As in the duplicate case, the error styling is applied after the text is
                    // cleared, so the TextChanged reset does not wipe it.
                    CommonBase.playRumble(Sound.Error);
                    barcodeEntry.Text = string.Empty;
                    barcodeEntry.SetBackgroundResource(Resource.Drawable.border1px_red_fill_error);
                    barcodeErrTxt.Text = responseData["ValidationMsg"] as string;
                    barcodeErrTxt.Visibility = ViewStates.Visible;
                    isScanClicked = false;
                }
            }
        }

        private void Re_EnterBarcode_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Runs when the confirmation field loses focus. An empty field gives the
            // mandatory-fields error, and a field that differs from barcodeEntry gives the
            // mismatch error. Example: a barcode of "AB12" with "AB21" confirmed shows the
            // mismatch message.
            if (!e.HasFocus)
            {
                string err = string.Empty;
                if (!string.IsNullOrEmpty(reEnterBarcode.Text))
                {
                    //If this condition is true then both barcode don't match 
                    if (barcodeEntry.Text != reEnterBarcode.Text)
                        err = Resources.GetString(Resource.String.reEntercontainersmatcherror);
                }
                else
                {
                    err = Resources.GetString(Resource.String.mandatoryfields);
                }

                if (!string.IsNullOrEmpty(err))
                {
                    //Barcode error
                    barcodeEntry.Text = string.Empty;
                    // Both fields are cleared first, because each clear fires a TextChanged
                    // handler that hides errors. The red border and message set afterwards then
                    // stay visible.
                    reEnterBarcode.Text = string.Empty;
                    reEnterBarcode.SetBackgroundResource(Resource.Drawable.border1px_red_fill_error);
                    reEnterBarcodeErrTxt.Visibility = ViewStates.Visible;
                    reEnterBarcodeErrTxt.Text = err;
                }
            }
        }

        private async void UpdateControls()
        {
            bool toggleKeypad = false;
            // If the configuration call does not return Success, toggleKeypad stays false and both
            // barcode fields use the text keyboard.
            LNGControllerResult response = await activity.GetConfiguration();
            if (response.Result == LNGControllerResult.ResultCode.Success)
            {
                Dictionary<string, object> data = response.Data as Dictionary<string, object>;
                toggleKeypad = Convert.ToBoolean(data["ToggleKeypad"]);
            }

            if (toggleKeypad)
            {
                barcodeEntry.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
                reEnterBarcode.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
            }
            else
            {
                reEnterBarcode.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
                barcodeEntry.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
            }

            // The current reading always uses the numeric keyboard, whatever ToggleKeypad says.
            currentMeterReading.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
        }

        private async void SaveManualData(object sender, EventArgs e)
        {
            // Only the first missing field is flagged, because each check returns straight away.
            if (string.IsNullOrEmpty(barcodeEntry.Text))
            {
                CommonBase.playRumble(Sound.Error);
                barcodeEntry.SetBackgroundResource(Resource.Drawable.border1px_red_fill_error);
                barcodeErrTxt.Text = Resources.GetString(Resource.String.mandatoryfields);
                barcodeErrTxt.Visibility = ViewStates.Visible;
                return;
            }

            if (string.IsNullOrEmpty(currentMeterReading.Text))
            {
                CommonBase.playRumble(Sound.Error);
                currentMeterReading.SetBackgroundResource(Resource.Drawable.border1px_red_fill_error);
                currentMeterReadingErrTxt.Text = Resources.GetString(Resource.String.mandatoryfields);
                currentMeterReadingErrTxt.Visibility = ViewStates.Visible;
                return;
            }

            //Normal validation is that current meter reading should be greater than previous meter reading
            if (!isConcentraterInstall && !string.IsNullOrEmpty(previousMeterReading.Text) && !string.IsNullOrEmpty(currentMeterReading.Text) &&
                Convert.ToSingle(previousMeterReading.Text) >= Convert.ToSingle(currentMeterReading.Text))
            {
                // The second handler goes ahead despite the warning; the third clears the current
                // reading so it can be entered again.
                ShowPopupYesNo(Resource.String.currentmeterisequaltoorlessthanpreviousmeter, new EventHandler(async (s, ev) =>
                {
                    await ProcessConcentrator();
                }), new EventHandler((s, ev) =>
                {
                    currentMeterReading.Text = string.Empty;
                    currentMeterReading.ClearFocus();
                }));
            }
            else
                await ProcessConcentrator();
        }

        private async Task ProcessConcentrator()
        {
            // The dialog is closed before the activity processes the barcode. The barcode and
            // reading are then read from the field references the fragment still holds.
            Finish(null);
            var supplyType = isReturn ? "Return" : "Supply";
            NGLog.Logger().Information($"Barcode {barcodeEntry.Text.Trim()} is manually added against Material {materialNumber} in {supplyType} section");
            // Barcode and reading are trimmed; isScanned tells the activity whether the code was
            // scanned (1) or typed (0).
            await activity.ProcessConcentratorBarcode(barcodeEntry.Text.Trim(), materialNumber, currentMeterReading.Text.Trim(), isScanned,
            isConcentraterInstall);

            // Barcode delivery goes back to the activity only after processing has finished.
            DeregisterForBarcodes();
            activity.OnResumeScanner();
        }

        //Called when the barcode entry gains or loses focus
        private async void BarcodeEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            EditText et = sender as EditText;
            // Typed input is validated only when the field loses focus while no scan is in
            // progress.
            if (!e.HasFocus && !isScanClicked)
            {
                await ProcessBarcodeData(et.Text);
            }
            else
            {
                // Getting focus back means the barcode may change, so the current reading is
                // cleared. For typed input the confirmation is also cleared and the barcode is
                // shown unmasked.
                currentMeterReading.Text = string.Empty;
                if (!isScanClicked)
                {
                    reEnterBarcode.Text = string.Empty;
                    barcodeEntry.TransformationMethod = HideReturnsTransformationMethod.Instance;
                }

            }
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();

                if (Dialog != null)
                {
                    // Fills the whole screen width and all but 15 pixels of the height.
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels - 15);
                }

                ClipboardManager clipboard = (ClipboardManager)Activity.GetSystemService(Context.ClipboardService);

                // Replaces the clipboard with an empty plain-text clip, so nothing copied earlier
                // can be pasted into the fields.
                ClipData clip = ClipData.NewPlainText("", "");
                clipboard.PrimaryClip = clip;
            }
            catch (Exception Ex)
            {
                NGLog.Logger().Error(Ex, "Exception");
            }
        }

        private void Re_EnterBarcode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (reEnterBarcode != null)
            {
                //Force UPPER text always
                if (!string.IsNullOrWhiteSpace(reEnterBarcode.Text))
                {
                    // Setting Text here fires this handler again. The second pass finds no
                    // lowercase letters, so it stops.
                    if (reEnterBarcode.Text.Any(char.IsLower))
                    {
                        reEnterBarcode.Text = reEnterBarcode.Text.ToUpper();
                    }

                    // Changing Text moves the cursor to the start, so it is put back after the
                    // last character.
                    reEnterBarcode.SetSelection(reEnterBarcode.Text.Length);
                }

                reEnterBarcodeErrTxt.Error = null;
                reEnterBarcodeErrTxt.Visibility = ViewStates.Invisible;
                reEnterBarcode.SetBackgroundResource(Resource.Drawable.border1px_gray_fill);
            }

        }

        private void BarcodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(barcodeEntry.Text))
            {
                //Force UPPER text always
                if (barcodeEntry.Text.Any(char.IsLower))
                {
                    // Fires this handler again; the second pass has no lowercase letters and only
                    // moves the cursor and resets the styling.
                    barcodeEntry.Text = barcodeEntry.Text.ToUpper();
                }

                //Cursor always appear at last char
                barcodeEntry.SetSelection(barcodeEntry.Text.Length);
            }

            // Every edit, including SetText from a scan, hides the barcode error and restores the
            // grey border.
            barcodeErrTxt.Error = null;
            barcodeErrTxt.Visibility = ViewStates.Invisible;
            barcodeEntry.SetBackgroundResource(Resource.Drawable.border1px_gray_fill);
        }
    }
}
