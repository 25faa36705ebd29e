/*
 * Dialog fragment for keying an ICC barcode by hand, with an optional confirmation field and an
 * optional material number. UpdateControls reads configuration to choose numeric or text keyboards
 * and to decide which fields are shown. Leaving the barcode field validates it through the owner
 * activity, and leaving the confirmation field checks that it matches the barcode. Submit builds a
 * dictionary of upper-cased, trimmed values, validates it through the owner, then reports ACCEPTED
 * with the material and barcode, or marks the failing field. Close reports REJECTED and finishes.
 * The owner must be a DirectDeliveryMainActivity, because validation casts it to that type.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Droid.DirectDelivery;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Droid
{
    public class EnterIccFragment : LNGFragment
    {
        protected EditText barcodeConEntry;
        protected EditText barcodeEntry;
        protected EditText materialEntry;
        protected TextView reEnterCode;
        protected Button submit;
        protected ImageButton close;
        protected TextView barcodeErrTxt;
        protected TextView barcodeConErrTxt;
        protected TextView materialErrTxt;
        protected TextView materialLbl;
        protected readonly Typeface customFontTypeMed = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
        protected bool toggleKeypad = false;
        protected string barCodeDescription = null;
        /// <summary>
        /// Holds a localized text rather than a bool: a non-empty value means the barcode must be
        /// typed a second time, and an empty value means it need not be.
        /// </summary>
        protected string isRequrdCnfrm = null;
        private bool askForMaterial = false;
        bool toggleMaterialKeypad;

        /// <summary>
        /// The owner is only set here, so instances should come from this factory;
        /// ProcessFragmentResult and the validation casts all go through it.
        /// </summary>
        public static EnterIccFragment Create(IFragmentOwner o)
        {
            EnterIccFragment frag = new EnterIccFragment();
            frag.owner = o;
            return frag;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetStyle(DialogFragmentStyle.NoFrame, Draravo.LiMA_NG.Droid.Resource.Style.DialogTheme);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View vwroot = inflater.Inflate(Draravo.LiMA_NG.Droid.Resource.Layout.EnterIccDialogFragment, container, false);

            barcodeEntry = vwroot.FindViewById<EditText>(Draravo.LiMA_NG.Droid.Resource.Id.barcode_Txt);
            barcodeConEntry = vwroot.FindViewById<EditText>(Draravo.LiMA_NG.Droid.Resource.Id.barcodecon_Txt);
            materialEntry = vwroot.FindViewById<EditText>(Draravo.LiMA_NG.Droid.Resource.Id.Material_Txt);
            // Material events are wired before the other lookups, so materialEntry must exist in
            // the inflated layout.
            materialEntry.TextChanged += MaterialEntry_TextChanged;
            materialEntry.Touch += MaterialEntry_Touch;
            barcodeErrTxt = vwroot.FindViewById<TextView>(Draravo.LiMA_NG.Droid.Resource.Id.BarcodeErrText);
            barcodeConErrTxt = vwroot.FindViewById<TextView>(Draravo.LiMA_NG.Droid.Resource.Id.BarcodeConErrText);
            materialErrTxt = vwroot.FindViewById<TextView>(Draravo.LiMA_NG.Droid.Resource.Id.MaterialErrText);
            reEnterCode = vwroot.FindViewById<TextView>(Draravo.LiMA_NG.Droid.Resource.Id.reEnterCode_lbl);
            materialLbl = vwroot.FindViewById<TextView>(Draravo.LiMA_NG.Droid.Resource.Id.Material_lbl);
            this.barcodeConEntry.LongClickable = false;
            this.barcodeEntry.LongClickable = false;
            // Both barcode fields get a custom selection callback and lose long-click; OnStart
            // also empties the clipboard, so a paste there inserts only empty text.
            barcodeEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();
            barcodeEntry.TextChanged += BarcodeEntry_TextChanged;
            barcodeEntry.FocusChange += BarcodeEntry_FocusChange;
            barcodeConEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();
            barcodeConEntry.TextChanged += BarcodeConEntry_TextChanged;
            barcodeConEntry.FocusChange += BarcodeConEntry_FocusChange;
            // Forces the soft keyboard open while the dialog is being built.
            ShowInputMethod();
            submit = vwroot.FindViewById<Button>(Draravo.LiMA_NG.Droid.Resource.Id.sendData_button);
            // The async lambda lets submit await ProcessFragmentResult on the UI thread.
            submit.Click += async (s, e) =>
            {
                await SaveManualData();
            };

            close = vwroot.FindViewById<ImageButton>(Draravo.LiMA_NG.Droid.Resource.Id.cancel_btn);
            close.Click += (s, e) =>
            {
                // Closing reports REJECTED with no data before the fragment finishes.
                owner.ProcessFragmentResult(ProcessFlowConstants.processFlowID.DirectDelivery, ProcessFlowConstants.fragmentResultCode.REJECTED, new LNGFragmentResultPack(this, null));
                Finish();
            };
            // Runs after every field has been looked up, because it sets their input types and
            // visibility.
            UpdateControls();
            return vwroot;
        }

        private void MaterialEntry_Touch(object sender, View.TouchEventArgs e)
        {
            materialEntry.RequestFocusFromTouch();
            materialEntry.Focusable = true;
            // A numeric keyboard is chosen only when the product code type is exactly "Num"; a
            // missing key gives an empty string and therefore a text keyboard.
            var isNum = ConfigurationManager.Instance.GetKeyAsStringOrDefault(IniEntry.EnterCylinder + "\\" + IniKey.EnterCylinder.ProdCodeType, string.Empty) == "Num";
            LNGUIManager.Instance.ShowSoftKeyboard(materialEntry, isNum,false,false);
        }

        protected void UpdateControls()
        {
            toggleKeypad = ConfigurationManager.Instance.checkForKeyPadType(IniEntry.EnterCylinder, IniKey.EnterCylinder.ValidSerialChar);
            // The material field is shown only when AskForProductCode is exactly "Yes".
            askForMaterial = ConfigurationManager.Instance.GetKeyAsStringOrDefault(IniEntry.DeliverCylinder + "\\" + IniKey.DeliverCylinder.AskForProductCode, string.Empty) == "Yes";
            isRequrdCnfrm = ConfigurationManager.Instance.checkByKeyInSection(IniEntry.DeliverCylinder, IniKey.DeliverCylinder.ConfirmKeyedSerial, ApplicationConstants.Yes) ?
                LNGResourceManager.Instance.GetString(ResourceIdConstants.ConfirmRequired) : string.Empty;
            toggleMaterialKeypad = ConfigurationManager.Instance.checkByKeyInSection(IniEntry.EnterCylinder, IniKey.EnterCylinder.ProdCodeType, ApplicationConstants.ProdCodeType_Num);

            changeIptType(toggleKeypad, toggleMaterialKeypad);

            // When confirmation is not required, both the confirmation field and its label are
            // removed from the layout (Gone), so they take no space.
            if (string.IsNullOrEmpty(isRequrdCnfrm))
            {
                barcodeConEntry.Visibility = ViewStates.Gone;
                reEnterCode.Visibility = ViewStates.Gone;

            }
            else
            {
                barcodeConEntry.Visibility = ViewStates.Visible;
                reEnterCode.Visibility = ViewStates.Visible;
            }
           
            if (askForMaterial)
            {
                materialEntry.Visibility = ViewStates.Visible;
            }
            else
            {
                // Without a material prompt, the label and error text are hidden too, so no empty
                // row is left.
                materialEntry.Visibility = ViewStates.Gone;
                materialLbl.Visibility = ViewStates.Gone;
                materialErrTxt.Visibility = ViewStates.Gone;
            }
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();
                submit.Typeface = customFontTypeMed;
                if (Dialog != null)
                {
                    // The dialog fills the screen width and is 260 pixels shorter than the screen
                    // height.
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels,
                        Resources.DisplayMetrics.HeightPixels - 260);
                }
                ClipboardManager clipboard = (ClipboardManager)Activity.GetSystemService(Context.ClipboardService);
                ClipData clip = ClipData.NewPlainText(string.Empty, string.Empty);
                // Replaces the clipboard with an empty plain-text clip each time the dialog
                // starts.
                clipboard.PrimaryClip = clip;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Barcode and confirmation always share one keyboard class (number or text), and
        /// suggestions are always off for all three fields.
        /// </summary>
        protected void changeIptType(bool toggleKeypad, bool toggleMaterialKeypad)
        {
            try
            {
                if (toggleKeypad)
                {
                    barcodeEntry.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
                    barcodeConEntry.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
                }
                if (!toggleKeypad)
                {
                    barcodeConEntry.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
                    barcodeEntry.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
                }
                if (toggleMaterialKeypad)
                {
                    materialEntry.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
                }
                else
                {
                    materialEntry.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private void ShowInputMethod()
        {
            InputMethodManager inputMethodManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Any edit, focused or not, clears the barcode error and restores the blue underline.
        /// </summary>
        private void BarcodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText bctxt = sender as EditText;
            if (!bctxt.HasFocus)
            {
                barcodeErrTxt.Error = null;
                barcodeErrTxt.Visibility = ViewStates.Invisible;
                bctxt.SetBackgroundResource(Draravo.LiMA_NG.Droid.Resource.Drawable.TextEditBlueLine);
            }
            else
            {
                barcodeErrTxt.Error = null;
                barcodeErrTxt.Visibility = ViewStates.Invisible;
                bctxt.SetBackgroundResource(Draravo.LiMA_NG.Droid.Resource.Drawable.TextEditBlueLine);
            }
        }

        private void BarcodeEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Validation runs only when focus leaves a non-empty field; the text is trimmed before
            // the owner checks it.
            if (!e.HasFocus)
            {
                if (!string.IsNullOrEmpty(barcodeEntry.Text))
                {
                    var result = (owner as DirectDeliveryMainActivity).ValidateBarcode(barcodeEntry.Text.Trim());
                    if (result.Result == LNGControllerResult.ResultCode.ValidationFailed)
                    {
                        // A rejected barcode clears both fields, so a stale confirmation can't
                        // match a new entry.
                        barcodeEntry.Text = string.Empty;
                        barcodeConEntry.Text = string.Empty;
                        barcodeEntry.SetBackgroundResource(Draravo.LiMA_NG.Droid.Resource.Drawable.TextEditErrorLine);
                        barcodeErrTxt.Visibility = ViewStates.Visible;
                        barcodeErrTxt.Text = result.Data as string;
                    }
                    else if(!string.IsNullOrEmpty(isRequrdCnfrm))
                    {
                        // A valid barcode is masked as a password while confirmation is required
                        // and shown plainly otherwise; gaining focus again always shows it
                        // plainly.
                        barcodeEntry.TransformationMethod = PasswordTransformationMethod.Instance;
                    }
                    else
                    {
                        barcodeEntry.TransformationMethod = HideReturnsTransformationMethod.Instance;
                    }
                }
            }
            else
            {
                barcodeEntry.TransformationMethod = HideReturnsTransformationMethod.Instance;
            }
        }

        private void BarcodeConEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                string errMsg = string.Empty;
                // Compares the raw text, so case and surrounding spaces count: "ab1" against "AB1"
                // gives the mismatch message here, even though submit upper-cases both.
                if (!string.IsNullOrEmpty(barcodeConEntry.Text))
                {
                    if (barcodeEntry.Text != barcodeConEntry.Text)
                    {
                        errMsg = Resources.GetString(Draravo.LiMA_NG.Droid.Resource.String.BarcodeDoesNotMatch);
                    }
                }
                else
                {
                    errMsg = Resources.GetString(Draravo.LiMA_NG.Droid.Resource.String.ConfirmBarcodeIsMandatory);
                }
                // Either error (empty or mismatch) wipes both fields and marks the confirmation
                // field.
                if (!string.IsNullOrEmpty(errMsg))
                {
                    barcodeEntry.Text = string.Empty;
                    barcodeConEntry.Text = string.Empty;
                    barcodeConEntry.SetBackgroundResource(Draravo.LiMA_NG.Droid.Resource.Drawable.TextEditErrorLine);
                    barcodeConErrTxt.Visibility = ViewStates.Visible;
                    barcodeConErrTxt.Text = errMsg;
                }
            }
        }

        private async Task SaveManualData()
        {
            // All three values are upper-cased and trimmed before validation; the confirmation is
            // sent even when its field is hidden.
            Dictionary<string, object> dictData = new Dictionary<string, object>()
            {
                { "Mode","Barcode" },
                { "IsICC",true },
                { "Barcode", barcodeEntry.Text.ToUpper().Trim() },
                { "ConfirmBarcode", barcodeConEntry.Text.ToUpper().Trim()},
                {"MaterialNumber", materialEntry.Text.ToUpper().Trim() }
            };
            var res = (owner as DirectDeliveryMainActivity).ValidateUIInput(dictData);

            if (res.Result == LNGControllerResult.ResultCode.Success)
            {
                // On success the owner gets a tuple of (material, barcode), both upper-cased but
                // not trimmed.
                await owner.ProcessFragmentResult(ProcessFlowConstants.processFlowID.DirectDelivery, ProcessFlowConstants.fragmentResultCode.ACCEPTED, new LNGFragmentResultPack(this, new Tuple<string, string>(materialEntry.Text.ToUpper(), barcodeEntry.Text.ToUpper())));
            }
            else
            {
                ProcessResult(res);
            }
        }

        private void ProcessResult(LNGControllerResult result)
        {
            // Only ValidationFailed changes the UI; the Owner string picks which field gets the
            // error line, the message from Data, and focus.
            if (result.Result == LNGControllerResult.ResultCode.ValidationFailed)
            {
                if (result.Owner == IniKey.Barcode.Barcode.ToString())
                {
                    barcodeEntry.SetBackgroundResource(Draravo.LiMA_NG.Droid.Resource.Drawable.TextEditErrorLine);
                    barcodeErrTxt.SetText(result.Data.ToString(), TextView.BufferType.Normal);
                    barcodeErrTxt.Visibility = ViewStates.Visible;
                    barcodeEntry.RequestFocus();
                }
                else if (result.Owner == IniKey.Barcode.ConfirmBarcode.ToString())
                {
                    barcodeConEntry.SetBackgroundResource(Draravo.LiMA_NG.Droid.Resource.Drawable.TextEditErrorLine);
                    barcodeConErrTxt.SetText(result.Data.ToString(), TextView.BufferType.Normal);
                    barcodeConErrTxt.Visibility = ViewStates.Visible;
                    barcodeConEntry.RequestFocus();
                }
                else if (result.Owner == "BarcodeDoesNotMatch")
                {
                    // A mismatch reported on submit clears both fields, shows the message under
                    // the barcode field, and plays the error rumble.
                    barcodeEntry.Text = barcodeConEntry.Text = string.Empty;
                    barcodeErrTxt.SetText(result.Data.ToString(), TextView.BufferType.Normal);
                    barcodeErrTxt.Visibility = ViewStates.Visible;
                    barcodeConErrTxt.Visibility = ViewStates.Invisible;
                    barcodeEntry.SetBackgroundResource(Draravo.LiMA_NG.Droid.Resource.Drawable.TextEditErrorLine);
                    CommonBase.playRumble(CommonBase.Sound.ERROR);
                }
                else if (result.Owner == "Material")
                {
                    materialEntry.SetBackgroundResource(Draravo.LiMA_NG.Droid.Resource.Drawable.TextEditErrorLine);
                    materialErrTxt.SetText(result.Data.ToString(), TextView.BufferType.Normal);
                    materialErrTxt.Visibility = ViewStates.Visible;
                    materialEntry.RequestFocus();
                }
            }
        }

        /// <summary>
        /// Any edit to the confirmation clears its error and restores the blue underline.
        /// </summary>
        private void BarcodeConEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText bctxt = sender as EditText;
            if (bctxt != null)
            {
                barcodeConErrTxt.Error = null;
                barcodeConErrTxt.Visibility = ViewStates.Invisible;
                bctxt.SetBackgroundResource(Draravo.LiMA_NG.Droid.Resource.Drawable.TextEditBlueLine);
            }
        }

        /// <summary>
        /// Any edit to the material number clears its error and restores the blue underline.
        /// </summary>
        private void MaterialEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText bctxt = sender as EditText;
            if (bctxt != null)
            {
                materialErrTxt.Error = null;
                materialErrTxt.Visibility = ViewStates.Invisible;
                bctxt.SetBackgroundResource(Draravo.LiMA_NG.Droid.Resource.Drawable.TextEditBlueLine);
            }
        }
    }
}
