/*
 * Runs as a dialog fragment for keying an ICC barcode by hand during cross-dock processing.
 * UpdateControls reads three CrossDockController settings that choose the keypad type and whether
 * the confirm-barcode and material fields are shown. A barcode is checked for duplicates against
 * the host CrossDockProcessingActivity when its field loses focus, and again in SaveICCItems.
 * SaveICCItems then runs required-field and match checks, barcode validation, and a branch on
 * whether the validated barcode contains "Temp" and whether a material is asked for. Every
 * successful path closes with Finish(null) and then hands the entry to the host through
 * DisplayData or ShowAlertPopup.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using System;
using static Draravo.LiMA_NG.Common.CommonBase;

namespace Draravo.LiMA_NG.Droid
{
    public class CrossDockICCManualAddFragment : LNGFragment
    {
        /// <summary>
        /// Each instance gets its own controllers; the three settings flags below are read from
        /// this controller.
        /// </summary>
        private CrossDockController controller = new CrossDockController();
        private ValidateController validateController = new ValidateController();
        private Dialog dialog;
        private Context contx;
        private EditText txtBarcode;
        private EditText txtReenterBarcode;
        private EditText txtMaterial;
        private TextView lblReenterBarcode;
        private TextView lblMaterial;
        private TextView errorBarcode;
        private TextView errorReenterBarCode;
        private TextView errorMaterial;
        private Button btnSubmit;
        private ImageButton btnClose;
        /// <summary>
        /// The font is loaded from the app's assets when the fragment object is constructed, and
        /// applied to the submit button in OnStart.
        /// </summary>
        private Typeface customFontTypeMed = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
        /// <summary>
        /// These three flags stay false until UpdateControls runs during OnCreateView, so nothing
        /// should read them earlier.
        /// </summary>
        private bool askForMaterialNumber;
        private bool confirmKeyedSerial;
        private bool isNumericKeypad;
        private CrossDockProcessingActivity parentActivity;

        public static CrossDockICCManualAddFragment NewInstance(Bundle bundle)
        {
            var fragment = new CrossDockICCManualAddFragment();
            fragment.Arguments = bundle;
            return fragment;
        }

        /// <summary>
        /// When shown as a dialog, the window takes the full screen width and the screen height
        /// minus 260 pixels. If OnCreateView failed and btnSubmit is null, the font line throws and
        /// is logged, and the resize is skipped.
        /// </summary>
        public override void OnStart()
        {
            try
            {
                base.OnStart();
                this.btnSubmit.Typeface = customFontTypeMed;
                if (this.Dialog != null)
                {
                    this.Dialog.Window.SetLayout(this.Resources.DisplayMetrics.WidthPixels,
                          this.Resources.DisplayMetrics.HeightPixels - 260);
                }
            }
            catch (Exception Err)
            {
                NGLog.Logger().Error(Err, "Exception");
            }
        }

        /// <summary>
        /// Android calls OnAttach before OnCreateView, so contx is already set when the Dialog is
        /// built there.
        /// </summary>
        public override void OnAttach(Context context)
        {
            try
            {
                base.OnAttach(context);
                this.contx = context;
            }
            catch (Exception Err)
            {
                NGLog.Logger().Error(Err, "Exception");
            }
        }

        /// <summary>
        /// If the host is not a CrossDockProcessingActivity, the cast throws and is logged, and
        /// parentActivity stays null for every later call that uses it.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.Theme_PopupLarge);
                parentActivity = (CrossDockProcessingActivity)this.Activity;
            }
            catch (Exception Err)
            {
                NGLog.Logger().Error(Err, "Exception");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                view = inflater.Inflate(Resource.Layout.CrossDockAddICCManuallyFragment, container, false);
                txtBarcode = view.FindViewById<EditText>(Resource.Id.txtBarcode);
                txtReenterBarcode = view.FindViewById<EditText>(Resource.Id.txtReenterBarcode);
                txtMaterial = view.FindViewById<EditText>(Resource.Id.txtMaterial);
                errorBarcode = view.FindViewById<TextView>(Resource.Id.errorBarcode);
                errorReenterBarCode = view.FindViewById<TextView>(Resource.Id.errorReenterBarCode);
                errorMaterial = view.FindViewById<TextView>(Resource.Id.errorMaterial);
                lblReenterBarcode = view.FindViewById<TextView>(Resource.Id.lblReenterBarcode);
                lblMaterial = view.FindViewById<TextView>(Resource.Id.lblMaterial);
                btnSubmit = view.FindViewById<Button>(Resource.Id.btnSubmit);
                btnClose = view.FindViewById<ImageButton>(Resource.Id.btnClose);

                // All three entry fields get the same setup: no long-click, no text selection, and
                // a TextEditorCallBack as the selection action-mode callback.
                this.txtBarcode.LongClickable = false;
                txtBarcode.SetTextIsSelectable(false);
                txtBarcode.CustomSelectionActionModeCallback = new TextEditorCallBack();

                this.txtReenterBarcode.LongClickable = false;
                txtReenterBarcode.SetTextIsSelectable(false);
                txtReenterBarcode.CustomSelectionActionModeCallback = new TextEditorCallBack();

                this.txtMaterial.LongClickable = false;
                this.txtMaterial.SetTextIsSelectable(false);
                this.txtMaterial.CustomSelectionActionModeCallback = new TextEditorCallBack();

                dialog = new Dialog(contx);

                //events
                txtBarcode.FocusChange += BarcodeEntry_FocusChange;
                // Only the barcode field validates on focus change; every field's TextChanged
                // handler only clears that field's error state.
                txtBarcode.TextChanged += (object sender, Android.Text.TextChangedEventArgs eventArgs) => { HideErrorMessage(sender, errorBarcode); };
                txtReenterBarcode.TextChanged += (object sender, Android.Text.TextChangedEventArgs eventArgs) => { HideErrorMessage(sender, errorReenterBarCode); };
                txtMaterial.TextChanged += (object sender, Android.Text.TextChangedEventArgs eventArgs) => { HideErrorMessage(sender, errorMaterial); };
                
                btnSubmit.Click += (object sender, EventArgs ev) => { SaveICCItems(); };
                btnClose.Click += (object sender, EventArgs ev) => { Finish(null); };

                // Runs after all views are bound, because it changes their input types and
                // visibility.
                UpdateControls();
            }
            catch (Exception Err)
            {
                NGLog.Logger().Error(Err, "Exception");
            }
            return view;
        }

        protected void UpdateControls()
        {
            try
            {
                // A true result from ValidSerialChar switches both barcode fields to the numeric
                // keypad.
                isNumericKeypad = controller.ValidSerialChar();
                askForMaterialNumber = controller.AskForProductCode();
                confirmKeyedSerial = controller.ConfirmKeyedSerial();

                ChangeInputType(isNumericKeypad);
                lblReenterBarcode.Visibility = confirmKeyedSerial ? ViewStates.Visible : ViewStates.Gone;
                txtReenterBarcode.Visibility = confirmKeyedSerial ? ViewStates.Visible : ViewStates.Gone;
                lblMaterial.Visibility = askForMaterialNumber ? ViewStates.Visible : ViewStates.Gone;
                txtMaterial.Visibility = askForMaterialNumber ? ViewStates.Visible : ViewStates.Gone;
                // The material error label follows the same flag, so when materials are asked for
                // it becomes Visible with whatever text it holds, and Gone otherwise.
                errorMaterial.Visibility = askForMaterialNumber ? ViewStates.Visible : ViewStates.Gone;
            }
            catch (Exception Err)
            {
                NGLog.Logger().Error(Err, "Exception");
            }
        }

        /// <summary>
        /// Both barcode fields always get the same input class, so the barcode and its re-entry are
        /// typed on the same keypad.
        /// </summary>
        private void ChangeInputType(bool numericKeyPad)
        {
            if (numericKeyPad)
            {
                txtBarcode.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberVariationNormal | Android.Text.InputTypes.TextFlagNoSuggestions;
                txtReenterBarcode.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberVariationNormal | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
            else
            {
                this.txtReenterBarcode.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationNormal | Android.Text.InputTypes.TextFlagNoSuggestions;
                this.txtBarcode.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationNormal | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
        }

        /// <summary>
        /// On losing focus with text present, a non-empty ValidateBarcode result masks the barcode,
        /// but only when re-entry is required. The duplicate check then runs against the host.
        /// Regaining focus shows the text in plain form again.
        /// </summary>
        private void BarcodeEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            EditText editText = sender as EditText;
            if (!e.HasFocus)
            {
                try
                {
                    if (!string.IsNullOrEmpty(editText.Text))
                    {
                        
                        if (!string.IsNullOrEmpty(validateController.ValidateBarcode(editText.Text, true, false, true, false)) && confirmKeyedSerial)
                        {
                            this.txtBarcode.TransformationMethod = PasswordTransformationMethod.Instance;
                        }
                        // Reads txtBarcode rather than the sender; only txtBarcode subscribes to
                        // this handler, so they are the same field.
                        parentActivity.ValidateDuplicateBarcodes(txtBarcode.Text.Trim());
                    }
                }
                catch (Exception Err)
                {
                    NGLog.Logger().Error(Err, "Exception");
                    CommonBase.playRumble(Sound.Error);
                    // The text is cleared first because that raises TextChanged, whose handler
                    // hides the error. The error outline and message are set after it so they stay
                    // visible.
                    txtBarcode.Text = string.Empty;
                    txtBarcode.SetBackgroundResource(Resource.Drawable.borderoutline);
                    errorBarcode.Text = Convert.ToString(Err.Message);
                    errorBarcode.Visibility = ViewStates.Visible;
                }
            }
            else
                this.txtBarcode.TransformationMethod = HideReturnsTransformationMethod.Instance;
        }

        /// <summary>
        /// Senders that are not an EditText are ignored; for an EditText, the outline and the
        /// paired label's error and visibility are reset.
        /// </summary>
        private void HideErrorMessage(object sender, TextView textView)
        {
            var editText = sender as EditText;

            if (editText != null)
            {
                editText.SetBackgroundResource(Resource.Drawable.blackoutline);
                textView.Error = null;
                textView.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Clears the field before the error is set, because clearing raises TextChanged, which
        /// would otherwise hide the error straight away.
        /// </summary>
        private void ShowErrorMessage(EditText editText, TextView textView, int resourceStringId)
        {
            editText.Text = string.Empty;
            editText.RequestFocus();
            editText.SetBackgroundResource(Resource.Drawable.borderoutline);
            textView.SetText(resourceStringId);
            textView.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Same as the resource overload but takes literal text. An empty string is passed to
        /// outline the re-entry field without a message.
        /// </summary>
        private void ShowErrorMessage(EditText editText, TextView textView, string messageText)
        {
            editText.Text = string.Empty;
            editText.RequestFocus();
            editText.SetBackgroundResource(Resource.Drawable.borderoutline);
            textView.Text = messageText;
            textView.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The checks run in order: barcode present, then re-entry present, then material present,
        /// then both barcodes equal. The first failure shows its error, plays the rumble and
        /// returns.
        /// </summary>
        private void SaveICCItems()
        {
            if (string.IsNullOrWhiteSpace(txtBarcode.Text))
            {
                ShowErrorMessage(txtBarcode, errorBarcode, Resource.String.errorEmptyBarcode);
                CommonBase.playRumble(Sound.Error);
                return;
            }

            if (confirmKeyedSerial && string.IsNullOrWhiteSpace(txtReenterBarcode.Text))
            {
                ShowErrorMessage(txtReenterBarcode, errorReenterBarCode, Resource.String.errorEmptyBarcode);
                CommonBase.playRumble(Sound.Error);
                return;
            }

            if (askForMaterialNumber && string.IsNullOrWhiteSpace(txtMaterial.Text))
            {
                // A blank material reuses the empty-barcode message resource.
                ShowErrorMessage(txtMaterial, errorMaterial, Resource.String.errorEmptyBarcode);
                CommonBase.playRumble(Sound.Error);
                return;
            }

            // The comparison is exact and untrimmed, so "123" and "123 " count as a mismatch and
            // both barcode fields are cleared.
            if (confirmKeyedSerial && !string.Equals(txtBarcode.Text, txtReenterBarcode.Text))
            {
                ShowErrorMessage(txtBarcode, errorBarcode, Resource.String.errorBarcodeAndReenterNoMatch);
                ShowErrorMessage(txtReenterBarcode, errorReenterBarCode, string.Empty);
                CommonBase.playRumble(Sound.Error);
                return;
            }

            try
            {
                string validateBarCode = string.Empty;
                // A duplicate or a validation exception shows its message under the barcode,
                // clears the re-entry field, and stops before any material lookup.
                try
                {
                    parentActivity.ValidateDuplicateBarcodes(txtBarcode.Text.Trim());
                    validateBarCode = validateController.ValidateBarcode((txtBarcode.Text.Trim()), true, false, true, false);
                }
                catch (Exception Err)
                {
                    NGLog.Logger().Error(Err, "Exception");
                    CommonBase.playRumble(Sound.Error);
                    ShowErrorMessage(txtBarcode, errorBarcode, Err.Message);
                    ShowErrorMessage(txtReenterBarcode, errorReenterBarCode, string.Empty);
                    return;
                }

                // The temp-tag path is chosen by a case-sensitive "Temp" substring anywhere in
                // ValidateBarcode's return value.
                if (validateBarCode.Contains("Temp"))
                {
                    if(askForMaterialNumber)
                    {
                        string[] barCodeDescription = controller.ValidateICCMaterial(this.txtMaterial.Text.Trim());

                        // A material is accepted here only if the first element is not exactly
                        // "UNKNOWN"; the match is case-sensitive. The dialog closes before the
                        // host receives the barcode, the uppercased material, the description, "1"
                        // and true.
                        if (barCodeDescription != null && barCodeDescription.Length > 0 && barCodeDescription[0] != "UNKNOWN")
                        {
                                this.Finish(null);
                                parentActivity.DisplayData(txtBarcode.Text, this.txtMaterial.Text.ToUpper(), System.Convert.ToString(barCodeDescription[0]), "1", true);
                        }
                        else
                        {
                            ShowErrorMessage(txtMaterial, errorMaterial, this.Resources.GetString(Resource.String.errorInvalidMaterial));
                            return;
                        }
                    }
                    else
                    {
                        // When a temp barcode needs no material, the host is given only the
                        // barcode to show its alert.
                        this.Finish(null);
                        parentActivity.ShowAlertPopup(txtBarcode.Text);
                    }
                }
                else
                {
                    if (askForMaterialNumber)
                    {
                        bool isUnknownMaterial = false;
                        // Whether unknown codes may pass is read before the lookup, and only
                        // matters when the lookup returns "UNKNOWN".
                        bool allowUnknownProdCodes = controller.AllowUnknownProdCodes();
                        string[] barCodeDescription = controller.ValidateICCMaterial(this.txtMaterial.Text.Trim());

                        if (barCodeDescription != null && barCodeDescription.Length > 0)
                        {
                            // isUnknownMaterial is set only when the first element is exactly
                            // "UNKNOWN". A null or empty result leaves it false and falls through
                            // to the else branch.
                            isUnknownMaterial = barCodeDescription[0] == "UNKNOWN";
                        }

                        if (isUnknownMaterial)
                        {
                            if (allowUnknownProdCodes)
                            { 
                                // The method returns while the popup is open. Yes closes the
                                // dialog and sends "UNKNOWN" as the material; No clears the
                                // material and refocuses it for another try.
                                ShowPopupYesNo(Resource.String.errorConfirm,
                                    (object s, EventArgs e) =>
                                    {
                                        this.Finish(null);
                                        parentActivity.DisplayData(txtBarcode.Text, "UNKNOWN", System.Convert.ToString(barCodeDescription[0]), "1", true);
                                    },
                                    (object s, EventArgs e) =>
                                    { 
                                        this.txtMaterial.Text = string.Empty;
                                        this.txtMaterial.RequestFocus();
                                    });
                            }
                            else
                            {
                                ShowErrorMessage(txtMaterial, errorMaterial, this.Resources.GetString(Resource.String.errorInvalidMaterial));
                                return;
                            }

                        }
                        else
                        {
                            this.Finish(null);
                            parentActivity.DisplayData(txtBarcode.Text, this.txtMaterial.Text.ToUpper(), System.Convert.ToString(barCodeDescription[0]), "1", true);
                            return;
                        }
                    }
                    else
                    {
                        // With no material asked for, a non-temp barcode is sent as material
                        // "UNKNOWN" with an empty description.
                        this.Finish(null);
                        parentActivity.DisplayData(txtBarcode.Text, "UNKNOWN", string.Empty, "1", true);
                    }
                }
            }
            catch (Exception Err)
            {
                NGLog.Logger().Error(Err, "Exception");
                CommonBase.playRumble(Sound.Error);

                // The error is routed by a case-sensitive match on the message text: "Barcode"
                // goes to the barcode fields, "Material" to the material field, and anything else
                // to the barcode fields.
                if (Err.Message.Contains("Barcode"))
                {
                    ShowErrorMessage(txtBarcode, errorBarcode, Err.Message);
                    ShowErrorMessage(txtReenterBarcode, errorReenterBarCode, string.Empty);
                }
                else if (Err.Message.Contains("Material"))
                {
                    ShowErrorMessage(txtMaterial, errorMaterial, Err.Message);
                }
                else
                {
                    ShowErrorMessage(txtBarcode, errorBarcode, Err.Message);
                    ShowErrorMessage(txtReenterBarcode, errorReenterBarCode, string.Empty);
                }
            }
        }
    }
}
