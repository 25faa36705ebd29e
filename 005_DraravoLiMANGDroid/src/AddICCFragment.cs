/*
 * Shows a form for entering a barcode, an optional confirmation of it, an optional material and a
 * stock type. Validation, saving and container checks are handed to the hosting
 * ShipmentControlProcessingActivity. When the form is created it asks the activity which inputs to
 * show and which keypad to use. The barcode is checked when it loses focus and again on submit.
 * Each returned LNGControllerResult is routed by its Result code and Owner string to error
 * marking, alert popups, an online container check or a call to the activity's DisplayData.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Serilog;

namespace Draravo.LiMA_NG.Droid
{
    public class AddICCFragment : LNGFragment
    {
        // member variables
        private EditText barcodeEntry;
        /// <summary>
        /// Shown only when the activity's parameters report a confirmation setting; on submit its
        /// text goes to the activity under its own key.
        /// </summary>
        private EditText barcodeConfirmationEntry;
        private EditText materialEntry;
        private TextView reEnterCode;
        private Button submit;
        private ImageButton close;
        private TextView barcodeErrTxt;
        private TextView barcodeConErrTxt;
        private TextView materialErrTxt;
        private TextView materialLbl;
        Context context;

        private RadioGroup rgStockType;
        private View view;
        /// <summary>
        /// Loaded from the application's assets each time an instance is constructed; applied to
        /// the submit button in OnStart.
        /// </summary>
        Android.Graphics.Typeface customFontTypeMed = Android.Graphics.Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
        /// <summary>
        /// Set by NewInstance and then by the radio handler; its enum value is what gets sent to
        /// the activity as the stock type.
        /// </summary>
        private StockType stockType;

        private AlertDialog _dialog;

        private ProgressDialog progressDialog;

        /// <summary>
        /// Host activity cast in OnCreate; every validation, save and display step goes through it.
        /// </summary>
        private ShipmentControlProcessingActivity activity;

        /// <summary>
        /// Raw value of "isRequrdCnfrm" from the activity; any non-blank value turns on the
        /// confirmation field and password masking of the barcode.
        /// </summary>
        String isRequrdCnfrm;
        Boolean isMaterialShown;
        /// <summary>
        /// Filled from a "ShowPopupYesNo" result; kept here but not read elsewhere in this class.
        /// </summary>
        String materialDescription = string.Empty;
        #region life cycle methods

        public static AddICCFragment NewInstance(Bundle bundle, StockType stType)
        {
            // If construction fails, the error is logged and null is returned, so callers must
            // handle a null fragment.
            AddICCFragment fragment = null;
            try
            {
                fragment = new AddICCFragment() { Arguments = bundle };
                // The stock type is kept only in this field, not in the Arguments bundle.
                fragment.stockType = stType;

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // NoFrame with the themed style makes the fragment render as a frameless dialog
                // when it is shown as one.
                SetStyle((int)DialogFragmentStyle.NoFrame, Resource.Style.YellowAlertDialogTheme);
                // If the host is a different activity type the cast throws; the catch below logs
                // it and leaves activity null.
                this.activity = (ShipmentControlProcessingActivity)Activity;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                view = inflater.Inflate(Resource.Layout.add_icc, container, false);
                submit = view.FindViewById<Button>(Resource.Id.btnsubmit);
                // Submit and close are wired here, so Save and Finish can only run once the view
                // exists.
                submit.Click += (s, e) => { Save(); };
                close = view.FindViewById<ImageButton>(Resource.Id.btnclosesub);
                close.Click += (s, e) => { Finish(); };
                barcodeEntry = view.FindViewById<EditText>(Resource.Id.edBarcode);
                // Long-press is disabled on both barcode fields, which blocks the context menu for
                // copying or pasting between them.
                barcodeEntry.LongClickable = false;
                barcodeEntry.TextChanged += BarcodeEntry_TextChanged;
                barcodeEntry.FocusChange += BarcodeEntry_FocusChange;
                barcodeConfirmationEntry = view.FindViewById<EditText>(Resource.Id.edBarcodeConf);
                barcodeConfirmationEntry.LongClickable = false;
                barcodeConfirmationEntry.TextChanged += BarcodeConEntry_TextChanged;
                materialEntry = view.FindViewById<EditText>(Resource.Id.edMaterial);
                materialEntry.TextChanged += MaterialEntry_TextChanged;
                barcodeErrTxt = view.FindViewById<TextView>(Resource.Id.txtErrBarcode);
                barcodeConErrTxt = view.FindViewById<TextView>(Resource.Id.txtErrBarConf);
                materialErrTxt = view.FindViewById<TextView>(Resource.Id.txtErrMaterial);
                reEnterCode = view.FindViewById<TextView>(Resource.Id.lblConfirm);
                materialLbl = view.FindViewById<TextView>(Resource.Id.lblMaterial);               
                rgStockType = view.FindViewById<RadioGroup>(Resource.Id.rbTypes);
                // The handler is attached before the button is checked, so checking it runs
                // StockType_CheckChange and sets stockType again from the button's tag. The child
                // index is the enum's numeric value minus one (value 1 selects child 0), so the
                // radio buttons must be laid out in that order.
                rgStockType.CheckedChange += StockType_CheckChange;
                ((RadioButton)rgStockType.GetChildAt(stockType.GetHashCode() - 1)).Checked = true;
                // Runs asynchronously; the view is returned before the activity's parameters
                // arrive and the controls are adjusted later.
                UpdateControls();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }

        private async void UpdateControls()
        {
            // Awaiting here returns to the UI thread, so UpdateControlsUI may safely touch the
            // views.
            LNGControllerResult result = await activity.ParametersForUpdateControls();
            UpdateControlsUI(result);
        }

        private void UpdateControlsUI(LNGControllerResult result)
        {
            // On any other result code nothing changes, and the fields keep their layout defaults.
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                Dictionary<string, string> data = result.Data as Dictionary<string, string>;
                // Flags arrive as strings; only "T" counts as true, so any other value, including
                // "t", is false.
                isMaterialShown = data["isMaterialShown"] == "T";
                isRequrdCnfrm = data["isRequrdCnfrm"];
                changeIptType(data["IsNumericKeyReq"] == "T");
                // Both the confirmation field and its label are hidden (Gone, so they take no
                // space) when the setting is null, empty or whitespace.
                barcodeConfirmationEntry.Visibility = reEnterCode.Visibility = string.IsNullOrWhiteSpace(isRequrdCnfrm) ? ViewStates.Gone : ViewStates.Visible;

                if (isMaterialShown)
                {
                    // Only the entry is made visible here; the label and error text keep whatever
                    // visibility the layout gives them.
                    materialEntry.Visibility = ViewStates.Visible;
                }
                else
                {
                    materialEntry.Visibility = ViewStates.Gone;
                    materialLbl.Visibility = ViewStates.Gone;
                    materialErrTxt.Visibility = ViewStates.Gone;
                }
            }
        }

        private void StockType_CheckChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {

            // The tag of the checked button decides the type: tag 1 gives Full, tag 2 gives Used,
            // and any other number gives Empty. A non-numeric tag would make Convert.ToInt32
            // throw.
            RadioButton rb = view.FindViewById<RadioButton>(e.CheckedId);

            string Typestr = rb.Tag.ToString();
            if (Convert.ToInt32(Typestr) == 1)
            {
                stockType = StockType.Full;
            }
            else if (Convert.ToInt32(Typestr) == 2)
            {
                stockType = StockType.Used;
            }
            else
            {
                stockType = StockType.Empty;
            }
        }

        private async void BarcodeEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Validation runs only when the barcode field loses focus. Regaining focus unmasks the
            // text instead.
            if (e.HasFocus == false)
            {
                try
                {
                    // The text is passed with the flags false and true; the result's Data is
                    // either a string on success or an error message on validation failure.
                    LNGControllerResult result = await this.activity.ValidateBarcode(barcodeEntry.Text, false, true);
                    if (result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        // The barcode is masked only when validation returned data and
                        // confirmation is required, so the second entry cannot be copied from the
                        // visible first one.
                        if (!string.IsNullOrEmpty(result.Data as string))
                        {
                            if (!string.IsNullOrEmpty(isRequrdCnfrm))
                                barcodeEntry.TransformationMethod = PasswordTransformationMethod.Instance;
                        }
                    }
                    else if (result.Result == LNGControllerResult.ResultCode.ValidationFailure)
                    {
                        string errorMsg = result.Data as string;

                        // The message is routed by case-sensitive substring: text containing
                        // "Barcode" marks the barcode field. Otherwise, text containing "Material"
                        // marks the material field, but only when that field is shown.
                        if (errorMsg.Contains("Barcode"))
                        {
                            BarcodeClearUI();
                            barcodeErrTxt.Text = errorMsg.Trim();
                            barcodeErrTxt.Visibility = ViewStates.Visible;
                        }
                        else if (errorMsg.Contains("Material") && isMaterialShown)
                        {
                            UpdateMaterialUI(errorMsg);
                        }
                    }
                }
                catch (Exception ex)
                {
                    NGLog.Logger().Error(ex, "Exception");
                }
            }
            else
            {
                // HideReturnsTransformationMethod displays the text in plain form again, undoing
                // the password masking while the user edits.
                barcodeEntry.TransformationMethod = HideReturnsTransformationMethod.Instance;
            }
        }

        private void UpdateMaterialUI(string errorMsg)
        {
            // The error is shown before the text is cleared. Clearing focus first means the
            // TextChanged handler takes its not-focused branch and keeps the error visible instead
            // of hiding it. The error background is set after the text so it overrides the
            // background that handler applies.
            materialErrTxt.Text = errorMsg;
            materialErrTxt.Visibility = ViewStates.Visible;
            materialEntry.ClearFocus();
            materialEntry.Text = string.Empty;
            materialEntry.SetBackgroundResource(Resource.Drawable.Input_Text_Error);
            materialEntry.RequestFocus();
        }

        private void BarcodeClearUI()
        {
            // Clearing the text fires BarcodeEntry_TextChanged, which may hide an old error and
            // set the typing background. The error background is therefore set afterwards, and
            // callers show the new message after this returns.
            barcodeEntry.Text = string.Empty;
            barcodeEntry.SetBackgroundResource(Resource.Drawable.Input_Text_Error);
        }

        void MaterialEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Focus tells user typing apart from code setting the text: typing clears the error,
            // while a programmatic change such as in UpdateMaterialUI shows the error text.
            if (materialEntry.HasFocus)
            {
                materialEntry.SetBackgroundResource(Resource.Drawable.Input_Text_Typing);
                materialErrTxt.Error = null;
                // Invisible rather than Gone keeps the error line's space, so the layout does not
                // jump while typing.
                materialErrTxt.Visibility = ViewStates.Invisible;
            }
            else
            {
                materialEntry.SetBackgroundResource(Resource.Drawable.Input_Text_Complete_Without_Underline);
                materialErrTxt.Visibility = ViewStates.Visible;
            }
        }
        public override void OnStart()
        {
            try
            {
                base.OnStart();
                submit.Typeface=customFontTypeMed;
                if (Dialog != null)
                {
                    // Dialog is non-null only when the fragment is shown as a dialog; the window
                    // then takes the full screen width and 260 pixels less than the screen height.
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels - 260);

                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        void BarcodeConEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The reset runs only while an error is visible, so ordinary typing does not keep
            // reapplying the typing background.
            if (barcodeConErrTxt.Visibility == ViewStates.Visible)
            {
                barcodeConErrTxt.Error = null;
                barcodeConErrTxt.Visibility = ViewStates.Invisible;
                barcodeConfirmationEntry.SetBackgroundResource(Resource.Drawable.Input_Text_Typing);
            }
        }
        void BarcodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (barcodeErrTxt.Visibility == ViewStates.Visible)
            {
                barcodeErrTxt.Error = null;
                barcodeErrTxt.Visibility = ViewStates.Invisible;
                barcodeEntry.SetBackgroundResource(Resource.Drawable.Input_Text_Typing);
            }
        }

        #endregion

        public override void OnAttach(Context con)
        {
            try
            {
                base.OnAttach(con);
                // Kept for the progress dialog and toast in OnlineContainerCheck.
                context = con;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private async void Save()
        {
            try
            {
                // Everything is sent as strings keyed by field name: flags as "T"/"F" and the
                // stock type as its numeric enum value. The keys are all distinct, so Add cannot
                // throw for a duplicate.
                Dictionary<string, object> childdata = new Dictionary<string, object>();
                childdata.Add("SaveICC","T");
                childdata.Add("isbarcodeConfirmationEntryVisible", barcodeConfirmationEntry.Visibility == ViewStates.Visible ? "T" : "F");
                childdata.Add("isMaterialShown", this.isMaterialShown ? "T" : "F");
                childdata.Add("barcodeEntry", barcodeEntry.Text);
                childdata.Add("barcodeConfirmationEntry", barcodeConfirmationEntry.Text);
                childdata.Add("materialEntry", materialEntry.Text);
                childdata.Add("stockType", Convert.ToString(stockType.GetHashCode()));
                LNGControllerResult result = await activity.SaveICC(childdata);
                // ProcessResult decides what happens next from the result's code and Owner; this
                // method itself only gathers input.
                await ProcessResult(result);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private async System.Threading.Tasks.Task ProcessResult(LNGControllerResult result)
        {
            // Owner names the field or next step and is matched exactly; an owner that matches no
            // branch leaves the screen unchanged.
            string owner = result.Owner;
            if (result.Result == LNGControllerResult.ResultCode.ValidationFailure)
            {
                if (owner == "barcodeEntry")
                {
                    barcodeEntry.SetBackgroundResource(Resource.Drawable.Input_Text_Error);
                    barcodeEntry.RequestFocus();
                    barcodeErrTxt.Text = result.Data as string;
                    barcodeErrTxt.Visibility = ViewStates.Visible;
                }
                else if (owner == "barcodeConfirmationEntry")
                {
                    barcodeConfirmationEntry.SetBackgroundResource(Resource.Drawable.Input_Text_Error);
                    barcodeConfirmationEntry.RequestFocus();
                    barcodeConErrTxt.Text = result.Data as string;
                    barcodeConErrTxt.Visibility = ViewStates.Visible;
                }
                else if (owner == "materialEntry")
                {
                    materialEntry.SetBackgroundResource(Resource.Drawable.Input_Text_Error);
                    materialEntry.RequestFocus();
                    materialErrTxt.Visibility = ViewStates.Visible;
                    materialErrTxt.Text = result.Data as string;
                }
                else if (owner == "BarcodeMatching")
                {
                    // A mismatch clears both barcode fields, and the message appears under the
                    // first barcode.
                    BarcodeClearUI();
                    barcodeErrTxt.Text = result.Data as string;
                    barcodeErrTxt.Visibility = ViewStates.Visible;
                    barcodeConfirmationEntry.Text = string.Empty;
                }
                else if (owner == "validateConfirmBarcode")
                {
                    // Both fields are emptied and marked with the error background, but the
                    // message appears only under the first barcode.
                    BarcodeClearUI();
                    barcodeConfirmationEntry.Text = string.Empty;
                    barcodeConfirmationEntry.SetBackgroundResource(Resource.Drawable.Input_Text_Error);
                    barcodeErrTxt.SetText(result.Data as string, TextView.BufferType.Normal);
                    barcodeErrTxt.Visibility = ViewStates.Visible;
                }
                else if (owner == "ValidateMaterial")
                {
                    UpdateMaterialUI(result.Data as string);
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                object data = result.Data;
                if (owner == "SwitchToOfflineAlert")
                {
                    SwitchToOfflineAlert();
                }
                else if (owner == "SwitchToOnlineineAlert")
                {
                    // Both online paths pass the same fixed detail values: "UNKNOWN" material,
                    // empty description, quantity "1", not scanned (0) and batch "0".
                    SwitchToOnlineineAlert(stockType, barcodeEntry.Text, "UNKNOWN", string.Empty, "1", 0, "0");
                }
                else if (owner == "OnlineContainerCheck")
                {
                    await OnlineContainerCheck(stockType, barcodeEntry.Text, "UNKNOWN", string.Empty, "1", 0, "0");
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                if (owner == "ShowAlertPopup")
                {
                    // Declared before assignment so the button lambdas can capture the variable;
                    // C# forbids a local from being read in its own initializer.
                    AlertDialog dialog = null;
                    dialog = ShowPopupYesNo(string.Format(LNGResourceManager.Instance.GetString("TempTagMessage"), barcodeEntry.Text.ToUpper()),
                        (s, e) =>
                        {
                            DismissDialog(dialog);
                            activity.DisplayAddMaterialPopup(barcodeEntry.Text.Trim(), 0);
                        }, (s, e) =>
                        {
                            DismissDialog(dialog);
                        });
                    // The fragment finishes right after the popup is shown, without waiting for
                    // either button; the popup itself handles the follow-up.
                    this.Finish();

                }
                else if (owner == "DisplayData")
                {
                    // The result's Data, when present, is used as the material number; otherwise
                    // "UNKNOWN" is sent.
                    activity.DisplayData(stockType, barcodeEntry.Text, (result.Data == null ? "UNKNOWN" : result.Data as string), string.Empty, "1", 0, "0");
                    this.Finish();

                }
                else if (owner == "ShowPopupYesNo")
                {
                    Dictionary<string, string> dict = result.Data as Dictionary<string, string>;
                    materialDescription = dict["MaterialDescription"];
                    string message = dict["message"];
                    AlertDialog dialog = null;
                    dialog = ShowPopupYesNo(message,
                    async (s, e) =>
                    {
                        // Yes runs the activity's online container check and feeds its result back
                        // through ProcessResult, so a further popup or alert can follow. The
                        // dialog is dismissed only after that finishes.
                        LNGControllerResult result1 = await this.activity.ProcessOnlineContainerCheck(null);
                        await ProcessResult(result1);
                        dialog.Dismiss();
                    }, (s, e) =>
                    {
                        // No clears the material entry and closes the popup, leaving the form open
                        // for correction.
                        materialEntry.Text = string.Empty;
                        dialog.Dismiss();
                    });
                }
            }
        }

        private void changeIptType(Boolean toggleKeypad)
        {
            if (toggleKeypad)
            {
                // Both barcode fields always get the same keypad, numeric or text, and suggestions
                // are turned off in both cases.
                barcodeEntry.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.TextFlagNoSuggestions;
                barcodeConfirmationEntry.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
            if (!toggleKeypad)
            {
                barcodeConfirmationEntry.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
                barcodeEntry.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
        }

        #region Online Container Check

        private async Task OnlineContainerCheck(StockType manualStockType, string matBarcode, string matNumber, string matDesc, string matQty, int isScanned, string batchNumber)
        {
            try
            {
                // The progress dialog is hidden before branching, so any popup below appears
                // without it; the catch hides it as well.
                ShowProgressBar(context, ref progressDialog, Resources.GetString(Resource.String.RETRIEVING));
                // The check uses the stockType field's numeric value, while DisplayData below
                // receives the manualStockType argument.
                Dictionary<string, object> childdata = await this.activity.OnlineContainerCheck(matBarcode, Convert.ToInt32(stockType.GetHashCode()));
                String returnData = childdata["ReturnData"] as String;
                HideProgressBar(progressDialog);
                // ReturnData picks the outcome; any value not listed, including null, falls
                // through to the offline alert.
                if (returnData == "ShowErrorMessage")
                {
                    // The "Message" entry is read as a list of strings. If it is null, the foreach
                    // throws and the catch below shows the loading-error toast.
                    ShowErrorMessage(childdata["Message"] as List<String>);
                }
                else if (returnData == "ShowWarningMessage")
                {
                    ShowWarningMessage();
                }
                else if (returnData == "ShowInformationMessage")
                {
                    ShowInformationMessage();
                }
                else if (returnData == "DisplayScannedData")
                {
                    activity.DisplayData(manualStockType, matBarcode, matNumber, matDesc, matQty, isScanned, batchNumber);
                    Finish();
                }
                else
                {
                    SwitchToOfflineAlert();
                }
            }
            catch (System.Exception)
            {
                HideProgressBar(progressDialog);
                // Any failure in the check, the cast or the popups ends with a short toast instead
                // of propagating.
                Toast.MakeText(context, Resources.GetString(Resource.String.ERROR_LOADING_MATERIAL_DATA), ToastLength.Short).Show();
            }
        }

        private void ShowInformationMessage()
        {
            AlertDialog dialog = null;
            // OK finishes the fragment and then passes the barcode to DisplayData with the same
            // fixed detail values used elsewhere.
            dialog = ShowPopupOk(Resource.String.Information_Container_Message_ICC,
                (s, e) =>
                {
                    DismissDialog(dialog);
                    this.Finish();
                    activity.DisplayData(stockType, barcodeEntry.Text, "UNKNOWN", string.Empty, "1", 0, "0");
                });
        }

        private void ShowErrorMessage(List<String> messageList)
        {
            // One OK popup is opened per message, each dismissed on its own; an empty list shows
            // nothing.
            foreach (String message in messageList)
            {
                AlertDialog dialog = null;
                dialog = ShowPopupOk(message,
                    (s, e) =>
                    {
                        DismissDialog(dialog);
                    });
            }
        }

        private void ShowWarningMessage()
        {
            AlertDialog dialog = null;
            // Yes proceeds to DisplayData as in the information path. No finishes the fragment and
            // clears the barcode without displaying anything.
            dialog = ShowPopupYesNo(Resource.String.Warning_Container_Message_ICC,
                (s, e) =>
                {
                    DismissDialog(dialog);
                    this.Finish();
                    activity.DisplayData(stockType, barcodeEntry.Text, "UNKNOWN", string.Empty, "1", 0, "0");
                }, (s, e) =>
                {
                    DismissDialog(dialog);
                    this.Finish();
                    barcodeEntry.Text = string.Empty;
                });
        }

        private void SwitchToOfflineAlert()
        {
            AlertDialog dialog = null;
            // Unlike the information and warning paths, OK here calls DisplayData without
            // finishing the fragment.
            dialog = ShowPopupOk(Resource.String.SWITCH_TO_OFFLINE_MODE,
                (s, e) =>
                {
                    DismissDialog(dialog);
                    this.activity.DisplayData(stockType, barcodeEntry.Text, "UNKNOWN", string.Empty, "1", 0, "0");
                });
        }

        private void SwitchToOnlineineAlert(StockType manualStockType, string matBarcode, string matNumber, string matDesc, string matQty, int isScanned, string batchNumber)
        {
            AlertDialog dialog = null;
            dialog = ShowPopupOk(Resource.String.SWITCH_TO_ONLINE_MODE,
                async (s, e) =>
                {
                    DismissDialog(dialog);
                    // Dismissing first frees the screen before the check's progress dialog
                    // appears, and the check receives the arguments given to this method
                    // unchanged.
                    await this.OnlineContainerCheck(manualStockType, matBarcode, matNumber, matDesc, matQty, isScanned, batchNumber);
                });
        }
    }
    #endregion
}
