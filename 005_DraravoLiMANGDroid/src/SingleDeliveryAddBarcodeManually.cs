/*
 * Collects a manually keyed barcode, an optional confirmation, a material number and a batch in a
 * dialog, and hands them to the hosting SingleDeliveryProcessing activity. NewInstance stores the
 * return flag and the preset material number in static fields, which OnCreateView and the handlers
 * read later. When the barcode field loses focus, its text goes to ValidateBarcode, and
 * ProcessFocusResult either masks it or flags the failing field. The OK button sends everything to
 * SaveBarcode, and ProcessSubmitResult routes the outcome to field errors, popups, further
 * activity calls or Finish. Configuration decides which fields show and which keyboard each one
 * uses.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text.Method;
using Android.Text;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    public class SingleDeliveryAddBarcodeManually : LNGFragment
    {
        #region Controls
        /// <summary>
        /// These are static, so every instance shares them. Each NewInstance call overwrites them,
        /// and the handlers read the latest values rather than anything in the bundle.
        /// </summary>
        static bool isReturn = false;
        static string materialNumber = string.Empty;
        private EditText txtBarcode;
        private EditText txtConfirmBarcode;
        private EditText txtMaterialNumber;
        private EditText batchEntry;
        private TextView errorBarcode;
        private TextView errorConfirmBarcode;
        private TextView errorMaterialNumber;
        private TextView batchErrTxt;
        private TextView batchLblTxt;

        #endregion
        /// <summary>
        /// This is the host activity, cached in OnCreate. The cast requires a
        /// SingleDeliveryProcessing host; an InvalidCastException there is caught and logged, and
        /// this field stays null.
        /// </summary>
        private SingleDeliveryProcessing activity;

        public static SingleDeliveryAddBarcodeManually NewInstance(Bundle bundle, bool returnItem, string materialNum)
        {
            isReturn = returnItem;
            materialNumber = materialNum;
            SingleDeliveryAddBarcodeManually fragment = new SingleDeliveryAddBarcodeManually { Arguments = bundle };
            return fragment;
        }

        public override void OnAttach(Context context)
        {
            try
            {
                base.OnAttach(context);
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnAttach", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG.Droid\\SingleDelivery\\SingleDeliveryAddBarcodeManually.cs", 49).Error(ex, "Exception");
            }
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();

                // The size is applied only when a dialog exists. The height is the screen height
                // less 260 pixels, so a 2160 pixel screen gives 1900.
                if (Dialog != null)
                {
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels - 260);

                }
                // Each time the dialog starts, the clipboard is replaced with an empty plain-text
                // clip, so text copied earlier is no longer there to paste.
                ClipboardManager menu_item_copy = (ClipboardManager)Activity.GetSystemService(Context.ClipboardService);
                ClipData copyClip = ClipData.NewPlainText(string.Empty, string.Empty);
                menu_item_copy.PrimaryClip = copyClip;
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnStart", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG.Droid\\SingleDelivery\\SingleDeliveryAddBarcodeManually.cs", 70).Error(ex, "Exception");
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetStyle(DialogFragmentStyle.NoTitle, Resource.Style.customDialog);
                activity = (SingleDeliveryProcessing)Activity;

            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreate", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG.Droid\\SingleDelivery\\SingleDeliveryAddBarcodeManually.cs", 84).Error(ex, "Exception");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = null;
            try
            {
                // Use this to return your custom view for this Fragment
                root = inflater.Inflate(Resource.Layout.single_delivery_popup_add_barcode_manually, container, false);


                errorBarcode = root.FindViewById<TextView>(Resource.Id.errorSerialBarcode);
                txtBarcode = root.FindViewById<EditText>(Resource.Id.txtSerialBarcode);
                // Long-click is turned off here and on the confirmation field as well.
                txtBarcode.CustomSelectionActionModeCallback = new TextEditorCallBack();
                txtBarcode.LongClickable = false;
                txtBarcode.TextChanged += OnBarcodeTextChange;
                // Only the barcode field is validated on focus loss; the confirmation and material
                // fields reach the controller only through SaveBarcode on submit.
                txtBarcode.FocusChange += OnBarcodeFocusChange;

                errorConfirmBarcode = root.FindViewById<TextView>(Resource.Id.errorConfirmSerialBarcode);
                txtConfirmBarcode = root.FindViewById<EditText>(Resource.Id.txtConfirmSerialBarcode);
                txtConfirmBarcode.CustomSelectionActionModeCallback = new TextEditorCallBack();
                txtConfirmBarcode.LongClickable = false;
                txtConfirmBarcode.TextChanged += OnConfirmBarcodeTextChange;

                errorMaterialNumber = root.FindViewById<TextView>(Resource.Id.errorProd);
                txtMaterialNumber = root.FindViewById<EditText>(Resource.Id.txtProd);
                // The field is prefilled from the static value. The text-change handler is
                // attached afterwards, so the prefill does not fire it.
                txtMaterialNumber.Text = materialNumber;
                txtMaterialNumber.TextChanged += OnMaterialNumberTextChange;
                txtMaterialNumber.Enabled = true;

                batchEntry = root.FindViewById<EditText>(Resource.Id.txtbatch);
                batchErrTxt = root.FindViewById<TextView>(Resource.Id.erroBatchTxt);
                batchLblTxt = root.FindViewById<TextView>(Resource.Id.labelbatch);
                // ProcessSubmitResult makes this field and its label visible when SaveBarcode
                // returns a Warning.
                batchEntry.FocusChange += BatchEntry_FocusChange;

                var confirmKeyedSerialFileConfig = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "ConfirmKeyedSerial", "Yes");

                TextView lblConfirmBarcode = root.FindViewById<TextView>(Resource.Id.labelConfirmSerialBarcode);
                // The confirmation field and its label are hidden unless ConfirmKeyedSerial is Yes
                // in the DeliverCylinder section; SaveBarcode still receives the hidden field's
                // text.
                lblConfirmBarcode.Visibility = txtConfirmBarcode.Visibility = confirmKeyedSerialFileConfig ? ViewStates.Visible : ViewStates.Gone;

                // Both barcode fields share one keyboard type: numeric when IsNumberEnabled holds,
                // otherwise text, with suggestions off in both cases.
                if (IsNumberEnabled())
                {
                    txtConfirmBarcode.InputType = txtBarcode.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
                }
                else
                {
                    txtConfirmBarcode.InputType = txtBarcode.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
                }

                // The material number keyboard follows its own setting and is numeric only when
                // ProdCodeType is Num.
                if (ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeType", "Num"))
                {
                    txtMaterialNumber.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
                }
                else
                {
                    txtMaterialNumber.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
                }


                var btnAdd = root.FindViewById<Button>(Resource.Id.btnOK);
                btnAdd.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnAdd.Click += async (s, ev) =>
                {
                    // The batch EditText itself is passed, not its text. isReturn here is the
                    // static value set by the latest NewInstance.
                    ProcessSubmitResult(await activity.SaveBarcode(txtBarcode.Text, txtConfirmBarcode.Text, txtMaterialNumber.Text, isReturn, batchEntry));
                };

                var btnClose = root.FindViewById<ImageButton>(Resource.Id.imgCross);
                btnClose.Click += (s, e) =>
                {
                    // The cross passes null to Finish, the same call the submit outcomes below
                    // use.
                    Finish(null);
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreateView", "E:\\DevOps\\LiMABuild\\8\\s\\Draravo.LiMA_NG\\Draravo.LiMA_NG.Droid\\SingleDelivery\\SingleDeliveryAddBarcodeManually.cs", 145).Error(ex, "Exception");
            }
            return root;
        }

        private void BatchEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // The error shows only when the user leaves the batch field empty.
            if (!e.HasFocus)
            {
                if (string.IsNullOrEmpty(batchEntry.Text))
                {
                    batchEntry.SetBackgroundResource(Resource.Drawable.editBackgroundErr);
                    batchErrTxt.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// This runs only when the barcode field loses focus. An empty barcode skips validation on
        /// an Impress backend, or on any non-Intouch backend for a return; in every other case,
        /// including an empty barcode, the text goes to ValidateBarcode with false as the third
        /// argument.
        /// </summary>
        protected virtual async void OnBarcodeFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                if (ConfigurationController.ConfiguredBackendType.IsImpress && string.IsNullOrWhiteSpace(txtBarcode.Text))
                {
                    return;
                }
                if (!ConfigurationController.ConfiguredBackendType.IsIntouch && isReturn && string.IsNullOrWhiteSpace(txtBarcode.Text))
                {
                    return;
                }
                ProcessFocusResult(await activity.ValidateBarcode(txtBarcode.Text, isReturn, false));
            }
        }

        /// <summary>
        /// Each of the three text-change handlers resets its own error line and field background as
        /// soon as its text changes, so an error stays only until the user edits that field.
        /// </summary>
        void OnBarcodeTextChange(object sender, TextChangedEventArgs e)
        {
            errorBarcode.Error = null;
            errorBarcode.Visibility = ViewStates.Invisible;
            txtBarcode.SetBackgroundResource(Resource.Drawable.editBackground);

        }

        void OnConfirmBarcodeTextChange(object sender, TextChangedEventArgs e)
        {
            errorConfirmBarcode.Error = null;
            errorConfirmBarcode.Visibility = ViewStates.Invisible;
            txtConfirmBarcode.SetBackgroundResource(Resource.Drawable.editBackground);

        }

        void OnMaterialNumberTextChange(object sender, TextChangedEventArgs e)
        {
            errorMaterialNumber.Error = null;
            errorMaterialNumber.Visibility = ViewStates.Invisible;
            txtMaterialNumber.SetBackgroundResource(Resource.Drawable.editBackground);

        }

        /// <summary>
        /// On Success the barcode is masked with the password transformation, which changes only
        /// how it is displayed. On Failure a sound plays and Owner picks the field to clear and
        /// flag, with Data as the message. Owners other than Barcode and Material only get the
        /// sound, and other result codes are ignored.
        /// </summary>
        public void ProcessFocusResult(LNGControllerResult response)
        {
            if (response.Result == LNGControllerResult.ResultCode.Success)
            {
                txtBarcode.TransformationMethod = PasswordTransformationMethod.Instance;
            }
            else if (response.Result == LNGControllerResult.ResultCode.Failure)
            {
                CommonBase.playRumble(CommonBase.Sound.ERROR);
                switch (response.Owner)
                {
                    case "Barcode":
                        txtBarcode.Text = string.Empty;
                        errorBarcode.Text = response.Data as string;
                        errorBarcode.Visibility = ViewStates.Visible;
                        txtBarcode.SetBackgroundResource(Resource.Drawable.editBackgroundErr);
                        break;
                    case "Material":
                        txtMaterialNumber.Text = string.Empty;
                        errorMaterialNumber.Text = response.Data as string;
                        errorMaterialNumber.Visibility = ViewStates.Visible;
                        txtMaterialNumber.SetBackgroundResource(Resource.Drawable.editBackgroundErr);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns true only when the ValidSerialChar keypad setting is on and temp tags are off.
        /// Temp tags count as on only for a backend that is neither NIPP nor Impress and has
        /// UseTempTag set. For example, an Impress backend with the keypad setting on returns true
        /// whatever UseTempTag says.
        /// </summary>
        private bool IsNumberEnabled()
        {
            bool isNumberPaddEnabled = ConfigurationManager.Instance.checkForKeyPadType("EnterCylinder", "ValidSerialChar");
            bool isTempTagEnabled = !ConfigurationController.ConfiguredBackendType.IsNIPP
                && !ConfigurationController.ConfiguredBackendType.IsImpress
                && ConfigurationManager.Instance.GetKeyAsBool("EnterCylinder\\UseTempTag");

            return (isNumberPaddEnabled && !isTempTagEnabled);
        }

        /// <summary>
        /// Dispatches on the SaveBarcode outcome. Each result code has its own branch, and a code
        /// not listed leaves the dialog unchanged.
        /// </summary>
        async void ProcessSubmitResult(LNGControllerResult response)
        {
            var parent = (SingleDeliveryProcessing)Activity;
            if (response.Result == LNGControllerResult.ResultCode.Failure)
            {
                CommonBase.playRumble(CommonBase.Sound.ERROR);
                // BatchRequired is checked first because it is not a DeliveryUIVIewHolder name; it
                // flags the batch field and returns without touching the others.
                if (response.Owner == "BatchRequired")
                {
                    batchEntry.SetBackgroundResource(Resource.Drawable.editBackgroundErr);
                    batchErrTxt.Visibility = ViewStates.Visible;
                    return;
                }
                // Any other Owner must be a member name of DeliveryUIVIewHolder, because
                // Enum.Parse throws for an unknown or null name.
                var deliveryUIView = Enum.Parse(typeof(SingleDeliveryController.DeliveryUIVIewHolder), response.Owner);
                switch (deliveryUIView)
                {
                    case SingleDeliveryController.DeliveryUIVIewHolder.Barcode:
                        errorBarcode.Text = response.Data as string;
                        errorBarcode.Visibility = ViewStates.Visible;
                        txtBarcode.SetBackgroundResource(Resource.Drawable.editBackgroundErr);
                        txtBarcode.RequestFocus();
                        break;

                    case SingleDeliveryController.DeliveryUIVIewHolder.ConfirmBarcode:
                        errorConfirmBarcode.Text = response.Data as string;
                        errorConfirmBarcode.Visibility = ViewStates.Visible;
                        txtConfirmBarcode.SetBackgroundResource(Resource.Drawable.editBackgroundErr);
                        txtConfirmBarcode.RequestFocus();
                        break;

                    // A mismatch clears both entries, flags both fields and shows the fixed
                    // errBarcodeNotMatch text rather than response.Data.
                    case SingleDeliveryController.DeliveryUIVIewHolder.BarcodeMismatch:
                        txtBarcode.Text = string.Empty;
                        txtConfirmBarcode.Text = string.Empty;
                        txtBarcode.RequestFocus();
                        errorBarcode.SetText(Resource.String.errBarcodeNotMatch);
                        errorBarcode.Visibility = ViewStates.Visible;
                        txtConfirmBarcode.SetBackgroundResource(Resource.Drawable.editBackgroundErr);
                        txtBarcode.SetBackgroundResource(Resource.Drawable.editBackgroundErr);
                        break;

                    case SingleDeliveryController.DeliveryUIVIewHolder.Prod:
                        txtMaterialNumber.Text = string.Empty;
                        txtMaterialNumber.SetBackgroundResource(Resource.Drawable.editBackgroundErr);
                        errorMaterialNumber.Text = response.Data as string;
                        errorMaterialNumber.Visibility = ViewStates.Visible;
                        txtMaterialNumber.RequestFocus();
                        break;

                    // Any other member clears both fields and shows Data under the barcode; the
                    // last focus request leaves the barcode field focused.
                    default:
                        txtConfirmBarcode.RequestFocus();
                        txtBarcode.RequestFocus();
                        txtBarcode.Text = string.Empty;
                        txtConfirmBarcode.Text = string.Empty;

                        txtBarcode.SetBackgroundResource(Resource.Drawable.editBackgroundErr);

                        errorBarcode.Text = response.Data as string;
                        errorBarcode.Visibility = ViewStates.Visible;
                        txtConfirmBarcode.SetBackgroundResource(Resource.Drawable.editBackgroundErr);
                        break;

                }
            }
            else if (response.Result == LNGControllerResult.ResultCode.ExceptionOccurred)
            {
                switch (response.Owner)
                {
                    // TempTag asks the user. Yes adds the trimmed material number and barcode with
                    // 0 as the third argument and closes the dialog; No clears the barcode and
                    // flags it with an empty message.
                    case "TempTag":
                        {
                            ShowPopupYesNo(response.Data as string, (s, e) =>
                            {
                                parent.AddICCBarcodeToDelivery(txtMaterialNumber.Text.Trim(), txtBarcode.Text.Trim(), 0);
                                Finish(null);
                            }, (s, e) =>
                            {
                                txtBarcode.Text = string.Empty;
                                errorBarcode.Text = string.Empty;
                                errorBarcode.Visibility = ViewStates.Visible;
                                txtBarcode.SetBackgroundResource(Resource.Drawable.editBackgroundErr);
                                txtBarcode.RequestFocus();
                            });
                        }
                        break;
                    // The offline, online and container-check cases pass the trimmed material
                    // number and barcode to the activity, and this method does not call Finish for
                    // them.
                    case "SwitchtoOffline":
                        {
                            parent.SwitchToOfflineAlert(txtMaterialNumber.Text.Trim(), txtBarcode.Text.Trim(), 0);
                        }
                        break;
                    case "SwitchtoOnline":
                        {
                            parent.SwitchToOnlineAlert(txtMaterialNumber.Text.Trim(), txtBarcode.Text.Trim(), 0);
                        }
                        break;
                    case "OnlineContainerCheck":
                        {
                            await parent.OnlineContainerCheck(txtMaterialNumber.Text.Trim(), txtBarcode.Text.Trim(), 0);
                        }
                        break;
                }
            }
            else if (response.Result == LNGControllerResult.ResultCode.Success)
            {
                // Success asks the activity for an unknown barcode and adds it only if that call
                // succeeds; Finish runs either way.
                LNGControllerResult res = await ((SingleDeliveryProcessing)Activity).GetUnknownBarcode();
                if (res.Result == LNGControllerResult.ResultCode.Success)
                {
                    ((SingleDeliveryProcessing)Activity).AddICCBarcodeToDelivery(txtMaterialNumber.Text.Trim(), res.Data as string, 0);
                }
                Finish(null);
            }
            else if (response.Result == LNGControllerResult.ResultCode.Information)
            {
                if (response.Owner == "DataAccuracyCheckForHU")
                {
                    Finish(null);
                    string result = ((SingleDeliveryProcessing)Activity).validateDuplicatePalletBarcode(txtBarcode.Text);
                    if (!string.IsNullOrEmpty(result))
                    {
                        // validateDuplicatePalletBarcode returns empty when there is no duplicate.
                        // When the result contains CURRENTDELIVERY, it is read as a comma list of
                        // marker, delivery id and return flag, so it needs at least three parts.
                        // For example, CURRENTDELIVERY,123,1 with isReturn true offers to delete
                        // the barcode that was already scanned, while a flag of 1 against isReturn
                        // false shows an OK popup.
                        if (result.Contains("CURRENTDELIVERY"))
                        {
                            string[] output = result.Split(',');
                            string currentDeliveryOrderId = output[1];
                            bool returnItemStatus = output[2] == "1" ? true : false;
                            if (returnItemStatus == isReturn)
                            {
                                ShowPopupYesNo(string.Format(Resources.GetString(Resource.String.barcodeAlreadyScommanded), txtBarcode.Text), (o, p) =>
                                {
                                    activity.ProcessDelete(txtBarcode.Text);
                                });
                            }
                            else
                            {
                                ShowPopupOk(Resource.String.duplicatePalletScommanded);
                            }
                        }
                        else if (result.Contains("DIFFERENTDELIVERY"))
                        {
                            ShowPopupOk(String.Format(Resources.GetString(Resource.String.duplicatePalletInDifferentDelivery), txtBarcode.Text));
                        }
                    }
                    else
                    {
                        // When no duplicate is found, the accuracy check runs on the upper-cased
                        // barcode and passes the Manual scan type.
                        await ((SingleDeliveryProcessing)Activity).PerformAccuracyCheckForHUData(txtBarcode.Text.ToUpper(), (int)SingleDeliveryProcessing.BarcodeScanTypes.Manual);
                    }
                }
                else if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                {
                    Finish(null);
                    parent.SetDeliveryIccBarcode(txtMaterialNumber.Text.Trim(), txtBarcode.Text.Trim(), 0, batchEntry.Text.Trim());
                }
                else
                {
                    Finish(null);
                    await ((SingleDeliveryProcessing)Activity).ProcessScannedBarcode(txtBarcode.Text.Trim(), 0);
                }
            }
            else if (response.Result == LNGControllerResult.ResultCode.Warning)
            {
                // A Warning only reveals the batch field and its label, so the user can enter a
                // batch and press OK again.
                batchEntry.Visibility = ViewStates.Visible;
                batchLblTxt.Visibility = ViewStates.Visible;

            }
        }
    }
}
