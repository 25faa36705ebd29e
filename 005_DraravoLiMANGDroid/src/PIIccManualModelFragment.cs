/*
 * Runs a dialog fragment for typing a container barcode (ICC) by hand, with an optional
 * confirmation field and an optional material number, and hands the accepted entry back to the
 * hosting activity. Configuration read in UpdateControls decides which fields appear and whether
 * they use a numeric or text keypad. Losing focus on the barcode field and pressing submit each
 * send the fields to the plant inventory controller, and ProcessResult dispatches on the returned
 * result code and Owner string. An accepted entry then goes through ProcessMaterialDetails and
 * ProcessOnlineContainerCheck, which may run a server check and walk through its messages before
 * calling DisplayData on the activity and closing.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Text;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;
using Android.Graphics;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Works in two modes chosen by isCustomerInventory: plant inventory, which reports to
    /// PlantInventoryMainActivity and may do online checks, and customer inventory, which reports
    /// to ProcessingNippAudit and skips them.
    /// </summary>
    public class PIIccManualModelFragment : LNGFragment
    {
        /// <summary>
        /// This dialog as the plant inventory controller's view.
        /// </summary>
        private static class InteractionId
        {
            public const int PlantInventory = (int)PlantInventoryController.Views.IccFragment;
        }

        /// <summary>
        /// The events this dialog sends, as the controller's user events.
        /// </summary>
        private static class PlantInventoryControllerInteractions
        {
            public const int ValidateBarcode = (int)PlantInventoryController.UserEvents.BarcodeFocusChange;
            public const int ValidateSubmitBarcode = (int)PlantInventoryController.UserEvents.ProcessManualData;
            public const int GetPlantInventoryInfo = (int)PlantInventoryController.UserEvents.PlantInventoryInfo;
            /// <summary>
            /// Maps to the same controller event as GetPlantInventoryInfo. It is sent through
            /// ProcessUserEvent to write the info back, while the other is passed to
            /// GetInteractionData to read it.
            /// </summary>
            public const int UpdatePlantInventoryInfo = (int)PlantInventoryController.UserEvents.PlantInventoryInfo;
            public const int GetConnectivityStatus_PI = (int)PlantInventoryController.UserEvents.CheckConnectivity;
            public const int OnlineCheckContainer = (int)PlantInventoryController.UserEvents.OnlineContainerCheck;
        }

        Dialog dialog;
        private EditText barcodeEntry, barcodeConEntry, materialEntry;
        private TextView reEnterCode;
        private Button submit;
        TextView barcodeErrTxt, barcodeConErrTxt, materialErrTxt, materialLbl;
        Context contx;
        /// <summary>
        /// Both are used as flags by emptiness only: isRequrdCnfrm is "confirm required" or empty,
        /// and isMaterialShown is "Yes" or empty. Both are set in UpdateControls.
        /// </summary>
        string isRequrdCnfrm, isMaterialShown;
        /// <summary>
        /// Set only through NewInstance. It picks the host activity, the source of the existing ICC
        /// list, and whether the online check runs.
        /// </summary>
        bool isCustomerInventory;

        /// <summary>
        /// Fetched from the factory in OnCreateView, so every event handler below depends on the
        /// view having been created first.
        /// </summary>
        ILNGController plantInventoryController;

        /// <summary>
        /// Returns null if construction or setting the arguments throws, because the exception is
        /// only logged. Callers must allow for a null fragment.
        /// </summary>
        public static PIIccManualModelFragment NewInstance(Bundle bundle, bool isCustomerInventory = false)
        {
            PIIccManualModelFragment fragment = null;
            try
            {
                fragment = new PIIccManualModelFragment();
                fragment.Arguments = bundle;
                fragment.isCustomerInventory = isCustomerInventory;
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
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.DialogTheme);

                Dialog dialog = this.Dialog;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Finds every field into member variables and wires the handlers before calling
        /// UpdateControls, which sets visibility and keypad type on those same fields. If any
        /// lookup fails, the exception is logged and a null or partly wired view is returned.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                view = inflater.Inflate(Resource.Layout.PIICCManualModel, container, false);

                plantInventoryController = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.PlantInventory);

                var btnClose = view.FindViewById<ImageButton>(Resource.Id.RegModelPopup_btnClose);

                submit = view.FindViewById<Button>(Resource.Id.submitManualPIIcc);
                barcodeEntry = view.FindViewById<EditText>(Resource.Id.scanBarcodeEntryPIIcc);
                barcodeConEntry = view.FindViewById<EditText>(Resource.Id.ConfirmBarcodeEntryPIIcc);
                materialEntry = view.FindViewById<EditText>(Resource.Id.materialNumEntry);
                barcodeErrTxt = view.FindViewById<TextView>(Resource.Id.barcodeErrTxtPIIcc);
                barcodeConErrTxt = view.FindViewById<TextView>(Resource.Id.ReEntrybarcodeErrTxtPIIcc);
                materialErrTxt = view.FindViewById<TextView>(Resource.Id.materialNumErrTxt);
                reEnterCode = view.FindViewById<TextView>(Resource.Id.ReEntercodeTxtPIIcc);
                materialLbl = view.FindViewById<TextView>(Resource.Id.manualMatNumLbl);

                // Long-press is disabled on both barcode fields, and the TextEditorCallBack set
                // below replaces the selection action mode on all three fields.
                barcodeConEntry.LongClickable = false;
                barcodeEntry.LongClickable = false;
                // contx has already been set by OnAttach at this point, because the Android
                // lifecycle calls OnAttach before OnCreateView.
                dialog = new Dialog(contx);

                barcodeEntry.TextChanged += BarcodeEntry_TextChanged;
                barcodeEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();
                barcodeEntry.FocusChange += BarcodeEntry_FocusChange;

                barcodeConEntry.TextChanged += BarcodeConEntry_TextChanged;
                barcodeConEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();

                materialEntry.TextChanged += MaterialEntry_TextChanged;
                materialEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();

                submit.Click += delegate
                {
                    saveManualData();
                };

                btnClose.Click += delegate
                {
                    Finish();
                };

                UpdateControls();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }

        /// <summary>
        /// Each config key is compared with one literal, and any other value, including a missing
        /// one, selects the alternative. For example, SerialNbrType "Alpha" gives false and a text
        /// keypad, while "Numeric" or an empty value gives true and a number keypad.
        /// </summary>
        private void UpdateControls()
        {
            var serialNoType = ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\SerialNbrType") == "Alpha" ? false : true;
            var matCodeType = ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeType") == "Alpha" ? false : true;
            isMaterialShown = ConfigurationManager.Instance.GetKeyAsString("DeliverCylinder\\AskForProductCode") == "Yes" ? "Yes" : string.Empty;
            isRequrdCnfrm = ConfigurationManager.Instance.GetKeyAsString("Inventory\\ConfirmKeyedSerial") == "Yes" ? "confirm required" : string.Empty;

            this.changeIptType(serialNoType, matCodeType);
            // The confirmation field and its label are shown only when ConfirmKeyedSerial is
            // exactly "Yes". saveManualData reads this visibility back as IsReEnterBarcode.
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

            if (isMaterialShown != string.Empty)
            {
                materialEntry.Visibility = ViewStates.Visible;
            }
            else
            {
                // When AskForProductCode is not "Yes", the material label and error are hidden as
                // well. ProcessMaterialDetails then treats the material as not asked for.
                materialEntry.Visibility = ViewStates.Gone;
                materialLbl.Visibility = ViewStates.Gone;
                materialErrTxt.Visibility = ViewStates.Gone;
            }

        }

        /// <summary>
        /// Validation runs only when the barcode field loses focus. Gaining focus only switches the
        /// field back to showing plain text, undoing the masking that ProcessResult applies after a
        /// successful check.
        /// </summary>
        private async void BarcodeEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus == false)
            {
                var parent = Activity as PlantInventoryMainActivity;
                // Customer inventory mode takes the already entered ICC list from a static on
                // ProcessingNippAudit, and plant inventory mode takes it from the host activity.
                // The controller receives that list together with the barcode and the confirm
                // flag.
                var lstICC = !isCustomerInventory ? parent.lstICC : ProcessingNippAudit.lstICC;

                var InputData = new Dictionary<string, dynamic>()
                {
                            { "Barcode", barcodeEntry.Text },
                            { "IsRequriedConform", isRequrdCnfrm},
                            { "lstBarcode", lstICC }
                 };

                var result = await plantInventoryController.ProcessUserEvent(InteractionId.PlantInventory,
                   PlantInventoryControllerInteractions.ValidateBarcode, InputData);

                await ProcessResult(result);
            }
            else
            {
                barcodeEntry.TransformationMethod = Android.Text.Method.HideReturnsTransformationMethod.Instance;
            }
        }

        /// <summary>
        /// Dispatches first on the result code and then on the Owner string the controller put in
        /// the result. Owners not matched here, and any other result code, leave the dialog
        /// unchanged.
        /// </summary>
        async Task ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.Failure)
            {
                // Every failure plays the bad sound first, whatever its owner.
                CommonBase.playRumble(CommonBase.Sound.Bad);
                if (result.Owner == "BarcodeFocusChange")
                {
                    // The text is cleared before the error is shown, because setting Text fires
                    // BarcodeEntry_TextChanged, which hides the error label and resets the
                    // background. Doing it in the other order would wipe the error at once.
                    barcodeEntry.Text = string.Empty;
                    barcodeErrTxt.Visibility = ViewStates.Visible;
                    barcodeEntry.SetBackgroundResource(Resource.Drawable.edittext_bgred);
                    barcodeErrTxt.Text = Convert.ToString(result.Data);
                }
                else if (result.Owner == "ProcessIccMaterial")
                {
                    materialErrTxt.Text = Convert.ToString(result.Data);
                    materialErrTxt.Visibility = ViewStates.Visible;
                    // Focus is cleared before the text is emptied, so MaterialEntry_TextChanged
                    // takes its unfocused branch and keeps the error label visible. The background
                    // is then replaced with the red one, and focus is returned to the field.
                    materialEntry.ClearFocus();
                    materialEntry.Text = string.Empty;
                    materialEntry.SetBackgroundResource(Resource.Drawable.edittext_bgred);
                    materialEntry.RequestFocus();
                }
                else if (result.Owner == "Barcode")
                {
                    barcodeEntry.SetBackgroundResource(Resource.Drawable.edittext_bgred);
                    barcodeErrTxt.Text = Convert.ToString(result.Data);
                    barcodeErrTxt.Visibility = ViewStates.Visible;
                    barcodeEntry.RequestFocus();
                }
                else if (result.Owner == "ReEnterBarcode")
                {
                    barcodeConEntry.SetBackgroundResource(Resource.Drawable.edittext_bgred);
                    barcodeConErrTxt.Text = Convert.ToString(result.Data);
                    barcodeConErrTxt.Visibility = ViewStates.Visible;
                    barcodeConEntry.RequestFocus();
                }
                else if (result.Owner == "MaterialNumberMandate")
                {
                    materialEntry.SetBackgroundResource(Resource.Drawable.edittext_bgred);
                    materialEntry.RequestFocus();
                    materialErrTxt.Visibility = ViewStates.Gone;
                    materialErrTxt.Text = Convert.ToString(result.Data);
                }
                else if (result.Owner == "BarcodeMisMatch")
                {
                    // Both fields are emptied first for the same TextChanged reason. Focus ends on
                    // the first barcode field because it is requested last, and gaining focus
                    // there unmasks it through BarcodeEntry_FocusChange.
                    barcodeEntry.Text = string.Empty;
                    barcodeConEntry.Text = string.Empty;
                    barcodeConEntry.RequestFocus();
                    barcodeEntry.RequestFocus();
                    barcodeErrTxt.Text = Convert.ToString(result.Data);
                    barcodeErrTxt.Visibility = ViewStates.Visible;
                    barcodeConEntry.SetBackgroundResource(Resource.Drawable.edittext_bgred);
                    barcodeEntry.SetBackgroundResource(Resource.Drawable.edittext_bgred);

                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                if (result.Owner == "BarcodeFocusChange")
                {
                    // A valid barcode is masked with password dots once it has been checked on
                    // focus loss.
                    barcodeEntry.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
                }
                else if (result.Owner == "ProcessIccMaterial")
                {
                    // For this owner the controller's data is expected to be a string array. The
                    // material number is passed only when the material field is visible, so
                    // otherwise it stays empty.
                    string[] barCodeDescription = (string[])result.Data;
                    string materialNumber = string.Empty;
                    if (materialEntry.Visibility == ViewStates.Visible)
                    {
                        materialNumber = Convert.ToString(materialEntry.Text);
                    }
                    await ProcessMaterialDetails(barCodeDescription, materialNumber);
                }
                else if (result.Owner == "ProcessOnlineContainerCheck")
                {
                    // Sends a fixed "UNKNOWN" material and an empty description for this owner.
                    await ProcessOnlineContainerCheck(barcodeEntry.Text, "UNKNOWN", string.Empty, 1, 1, 0);
                }
            }
        }

        /// <summary>
        /// Reads index 0 and index 1, so the array needs at least two elements. When both are empty
        /// the barcode is treated as not linked to a material.
        /// </summary>
        async Task ProcessMaterialDetails(string[] barCodeDescription, string materialNumber)
        {
            var resultsCount = barCodeDescription.Length;

            if (string.IsNullOrEmpty(barCodeDescription[0]) && string.IsNullOrEmpty(barCodeDescription[1]))
            {
                // With the material field hidden, materialNumber is always empty here, so the
                // entry goes ahead at once with "UNKNOWN".
                if (isMaterialShown == string.Empty)
                {
                    await ProcessOnlineContainerCheck(barcodeEntry.Text, string.IsNullOrEmpty(materialNumber) ? "UNKNOWN" : materialNumber,
                       Convert.ToString(barCodeDescription[1]), 1, 1, 0);
                }
                else
                {
                    // With the material field shown, the user confirms an unlinked barcode. Yes
                    // sends the typed material as typed (for example "ab12" stays "ab12") or
                    // "UNKNOWN" if blank, and No only clears the material field and leaves the
                    // dialog open.
                    ShowPopupYesNo(Resource.String.PI_BarcodeNotLinked_Proceed, async (s, ev) =>
                    {
                        await ProcessOnlineContainerCheck(barcodeEntry.Text, string.IsNullOrEmpty(materialNumber) ? "UNKNOWN" : materialNumber,
                       Convert.ToString(barCodeDescription[1]), 1, 1, 0);
                    }, (s, ev) =>
                    {
                        materialEntry.Text = string.Empty;
                    });
                }
            }
            else
            {
                if (barCodeDescription != null)
                {
                    // For a linked barcode, the material field text is sent in upper case together
                    // with the description at index 1.
                    await ProcessOnlineContainerCheck(barcodeEntry.Text
                        , materialEntry.Text.ToUpper()
                        , Convert.ToString(barCodeDescription[1])
                        , 1
                        , 1
                        , 0);
                }
            }
        }

        /// <summary>
        /// A change while the field has focus is treated as typing and clears the error styling. A
        /// change without focus, such as text set from code, shows the red border and the error
        /// label.
        /// </summary>
        private void MaterialEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (materialEntry.HasFocus)
            {
                materialEntry.SetBackgroundResource(Resource.Drawable.edittext_bg);
                materialErrTxt.Error = null;
                materialErrTxt.Visibility = ViewStates.Invisible;
            }
            else
            {
                materialEntry.SetBackgroundResource(Resource.Drawable.edittext_redborder);
                materialErrTxt.Visibility = ViewStates.Visible;
            }
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();
                Typeface materiall = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                submit.Typeface = materiall;
                if (Dialog != null)
                {
                    // The dialog window is sized to the full screen width and to the screen height
                    // minus 260 pixels.
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels - 260); //set your height and width
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Both branches do the same thing, so any change to the confirmation text, typed or set
        /// from code, hides its error and restores the normal background.
        /// </summary>
        private void BarcodeConEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (barcodeConEntry != null)
            {
                if (barcodeConEntry.HasFocus)
                {
                    barcodeConErrTxt.Error = null;
                    barcodeConErrTxt.Visibility = ViewStates.Invisible;
                    barcodeConEntry.SetBackgroundResource(Resource.Drawable.edittext_bg);
                }
                else
                {
                    barcodeConErrTxt.Error = null;
                    barcodeConErrTxt.Visibility = ViewStates.Invisible;
                    barcodeConEntry.SetBackgroundResource(Resource.Drawable.edittext_bg);
                }
            }
        }

        /// <summary>
        /// Any change to the barcode text, typed or set from code, hides the barcode error and
        /// restores the normal background. ProcessResult relies on this by clearing the text before
        /// it shows an error.
        /// </summary>
        private void BarcodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!barcodeEntry.HasFocus)
            {
                barcodeErrTxt.Error = null;
                barcodeErrTxt.Visibility = ViewStates.Invisible;
                barcodeEntry.SetBackgroundResource(Resource.Drawable.edittext_bg);
            }
            else
            {
                barcodeErrTxt.Error = null;
                barcodeErrTxt.Visibility = ViewStates.Invisible;
                barcodeEntry.SetBackgroundResource(Resource.Drawable.edittext_bg);
            }
        }

        public override void OnAttach(Context context)
        {
            try
            {
                base.OnAttach(context);
                // The stored context is later used for the Dialog, the ProgressDialog and the
                // Toast.
                this.contx = context;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Runs on submit. IsReEnterBarcode comes from the confirmation field's visibility rather
        /// than from config directly, so it matches what the user was shown. Failures and the
        /// ProcessIccMaterial success come back through ProcessResult.
        /// </summary>
        private async void saveManualData()
        {
            var InputData = new Dictionary<string, dynamic>
            {
                { "BarcodeCode", barcodeEntry.Text},
                { "ReBarcodeCode", barcodeConEntry.Text},
                { "IsReEnterBarcode", barcodeConEntry.Visibility == ViewStates.Visible},
                { "MaterialNumber", materialEntry.Text }
            };
            var result = await plantInventoryController.ProcessUserEvent(InteractionId.PlantInventory,
                PlantInventoryControllerInteractions.ValidateSubmitBarcode, InputData);
            await ProcessResult(result);
        }

        /// <summary>
        /// Each flag is checked in two opposite ifs, so exactly one input type is set per group.
        /// Both classes keep TextFlagNoSuggestions to turn off keyboard suggestions.
        /// </summary>
        private void changeIptType(bool toggleKeypadForBarcode, bool toggleKeypadForMaterial)
        {
            if (toggleKeypadForBarcode)
            {
                barcodeEntry.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.TextFlagNoSuggestions;
                barcodeConEntry.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
            if (!toggleKeypadForBarcode)
            {
                barcodeConEntry.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
                barcodeEntry.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
            if (toggleKeypadForMaterial)
            {
                materialEntry.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
            if (!toggleKeypadForMaterial)
            {
                materialEntry.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
            }
        }

        /// <summary>
        /// Every caller in this class passes isICC 1, matQty 1 and isScanned 0. Customer inventory
        /// mode always hands the entry straight to ProcessingNippAudit and closes.
        /// </summary>
        private async Task ProcessOnlineContainerCheck(string matBarcode, string matNumber, string matDesc, int isICC, int matQty, int isScanned)
        {
            if (!isCustomerInventory)
            {
                var interactionData = await plantInventoryController.GetInteractionData(null, InteractionId.PlantInventory, PlantInventoryControllerInteractions.GetPlantInventoryInfo);
                PlantInventoryInfo PlantInventoryInfo = interactionData["PlantInventoryInfo"] as PlantInventoryInfo;
                var parent = Activity as PlantInventoryMainActivity;

                // When plant inventory is not online, the entry is displayed locally and the
                // dialog closes without any connectivity check.
                if (PlantInventoryInfo.IsplantInventoryOnline)
                {
                    interactionData = await plantInventoryController.GetInteractionData(null, InteractionId.PlantInventory, PlantInventoryControllerInteractions.GetConnectivityStatus_PI);
                    bool connectionResult = Convert.ToBoolean(interactionData["CheckConnectivity"]);
                    // Compares the stored online switch with live connectivity. Switched on but no
                    // connection marks the inventory offline, saves it, and shows the offline
                    // notice before displaying locally. Switched off but connected marks it
                    // online, saves it, and runs the check after the notice. Both true runs the
                    // check directly. Both false displays locally.
                    if (PlantInventoryInfo.SwitchedToOnline && !connectionResult)
                    {
                        PlantInventoryInfo.SwitchedToOnline = false;
                        await plantInventoryController.ProcessUserEvent(InteractionId.PlantInventory, PlantInventoryControllerInteractions.UpdatePlantInventoryInfo, PlantInventoryInfo);
                        // The entry is displayed and the dialog closes only when the user
                        // dismisses the offline notice.
                        ShowPopupOk(Resource.String.PI_IccOfflineLbl, (s, e) =>
                        {
                            (Activity as PlantInventoryMainActivity).DisplayData(matBarcode, matNumber, matDesc, isICC, matQty, isScanned);
                            Finish();
                        });
                    }
                    else if (!PlantInventoryInfo.SwitchedToOnline && connectionResult)
                    {
                        PlantInventoryInfo.SwitchedToOnline = true;
                        await plantInventoryController.ProcessUserEvent(InteractionId.PlantInventory, PlantInventoryControllerInteractions.UpdatePlantInventoryInfo, PlantInventoryInfo);
                        ShowPopupOk(Resource.String.PI_IccOnlineLbl, async (s, e) =>
                        {
                            // Starts the server check only after the user acknowledges the online
                            // notice.
                            await OnlineContainerCheck(matBarcode, matNumber, matDesc, isICC, matQty, isScanned, PlantInventoryInfo);
                        });
                    }
                    else if (PlantInventoryInfo.SwitchedToOnline && connectionResult)
                    {
                        await OnlineContainerCheck(matBarcode, matNumber, matDesc, isICC, matQty, isScanned, PlantInventoryInfo);
                    }
                    else
                    {
                        parent.DisplayData(matBarcode, matNumber, matDesc, isICC, matQty, isScanned);
                        Finish();
                        return;
                    }
                }
                else
                {
                    parent.DisplayData(matBarcode, matNumber, matDesc, isICC, matQty, isScanned);
                    Finish();
                    return;
                }
            }
            else
            {
                var parent = Activity as ProcessingNippAudit;
                parent.DisplayData(matBarcode, matNumber, matDesc, isICC, matQty, isScanned);
                Finish();
            }
        }

        private async Task OnlineContainerCheck(string matBarcode, string matNumber, string matDesc, int isICC, int matQty, int isScanned, PlantInventoryInfo PlantInventoryInfo)
        {
            ProgressDialog progressDialog = ProgressDialog.Show(contx, string.Empty, Resources.GetString(Resource.String.PI_OnlineCheck), false);
            try
            {
                progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                progressDialog.Show();
                // Awaiting the short delay yields to the UI loop before the controller call.
                await Task.Delay(10);
                var interactionData = await plantInventoryController.GetInteractionData(matBarcode, InteractionId.PlantInventory, PlantInventoryControllerInteractions.OnlineCheckContainer);
                // If the data is missing or is not this tuple type, reading Item1 throws. The
                // catch then dismisses the spinner and shows the generic error toast, leaving the
                // dialog open.
                Tuple<string, List<string>> result = interactionData["OnlineContainerCheck"] as Tuple<string, List<string>>;
                progressDialog.Dismiss();
                switch (result.Item1)
                {
                    case "E":
                        {
                            OnlineContainerErrorMessage(result.Item2);
                            break;
                        }
                    case "W":
                        {
                            OnlineContainerWarningMessage(matBarcode, matNumber, matDesc, isICC, matQty, isScanned, result.Item2);
                            break;
                        }
                    case "I":
                        {
                            OnlineContainerInfoMessage(matBarcode, matNumber, matDesc, isICC, matQty, isScanned, result.Item2);
                            break;
                        }
                    case "P":
                        {
                            var parent = Activity as PlantInventoryMainActivity;
                            parent.DisplayData(matBarcode, matNumber, matDesc, isICC, matQty,isScanned);
                            Finish();
                            break;
                        }
                    default:
                        {
                            // Any other status letter, including null, switches the inventory back
                            // to offline, saves that, and after the offline notice displays the
                            // entry locally.
                            PlantInventoryInfo.SwitchedToOnline = false;
                            await plantInventoryController.ProcessUserEvent(InteractionId.PlantInventory, PlantInventoryControllerInteractions.UpdatePlantInventoryInfo, PlantInventoryInfo);
                            ShowPopupOk(Resource.String.PI_IccOfflineLbl, (s, e) =>
                            {
                                var parent = Activity as PlantInventoryMainActivity;
                                parent.DisplayData(matBarcode, matNumber, matDesc, isICC, matQty, isScanned);
                                Finish();
                            });
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                progressDialog?.Dismiss();
                Toast.MakeText(contx, Resources.GetString(Resource.String.GenericError), ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Shows one message per popup and works through the list in place. For example, with two
        /// messages the first OK removes the first and recurses, and the second OK removes the last
        /// and then displays the entry and closes. An empty list shows the proceed text, and OK
        /// displays the entry directly.
        /// </summary>
        private void OnlineContainerInfoMessage(string matBarcode, string matNumber, string matDesc, int isICC, int matQty, int isScanned, List<string> infoMsgList)
        {
            AlertDialog dialog = null;
            dialog = ShowPopupOk(string.Format("{0} : {1}", Resources.GetString(Resource.String.InfoMessage), (infoMsgList.Count > 0 ? infoMsgList[0] : Resources.GetString(Resource.String.PI_ProceedScanning))), (s, e) =>
            {
                if (infoMsgList.Count == 0)
                {
                    DismissDialog(dialog);
                    var parent = Activity as PlantInventoryMainActivity;
                    parent.DisplayData(matBarcode, matNumber, matDesc, isICC, matQty, isScanned);
                    Finish();
                    return;
                }
                else
                {
                    DismissDialog(dialog);
                    infoMsgList.RemoveAt(0);
                    if (infoMsgList.Count > 0)
                    {
                        OnlineContainerInfoMessage(matBarcode, matNumber, matDesc, isICC, matQty, isScanned, infoMsgList);
                    }
                    else
                    {
                        DismissDialog(dialog);
                        var parent = Activity as PlantInventoryMainActivity;
                        parent.DisplayData(matBarcode, matNumber, matDesc, isICC, matQty, isScanned);
                        Finish();
                        return;
                    }
                }
            });
        }

        /// <summary>
        /// Works through the list like the info messages, but each popup is Yes/No. Yes moves to
        /// the next warning, or displays the entry and closes after the last one. No only closes
        /// the popup and leaves the manual entry dialog open, so that one refusal stops the rest.
        /// </summary>
        private void OnlineContainerWarningMessage(string matBarcode, string matNumber, string matDesc, int isICC, int matQty, int isScanned, List<string> warningMsgList)
        {
            AlertDialog dialog = null;
            // With a null or empty list, a single generic proceed prompt is shown, and Yes
            // displays the entry.
            string warning = warningMsgList != null && warningMsgList.Count() > 0 ? warningMsgList[0] : Resources.GetString(Resource.String.PI_ProceedScanning);
            dialog = ShowPopupYesNo(string.Format("{0} : {1}", Resources.GetString(Resource.String.Warning), warning), (s, e) =>
            {
                if (warningMsgList == null || warningMsgList.Count == 0)
                {
                    DismissDialog(dialog);
                    var parent = Activity as PlantInventoryMainActivity;
                    parent.DisplayData(matBarcode, matNumber, matDesc, isICC, matQty, isScanned);
                    Finish();
                    return;
                }
                else
                {
                    DismissDialog(dialog);
                    warningMsgList.RemoveAt(0);
                    if (warningMsgList.Count > 0)
                    {
                        OnlineContainerWarningMessage(matBarcode, matNumber, matDesc, isICC, matQty, isScanned, warningMsgList);
                    }
                    else
                    {
                        DismissDialog(dialog);
                        var parent = Activity as PlantInventoryMainActivity;
                        parent.DisplayData(matBarcode, matNumber, matDesc, isICC, matQty, isScanned);
                        Finish();
                        return;
                    }
                }
            }, (s, e) =>
            {
                DismissDialog(dialog);
            });
        }

        /// <summary>
        /// Never accepts the entry. Each OK removes the shown message, and while messages remain it
        /// clears the barcode and shows the next. After the last one, or with a null or empty list,
        /// nothing more happens and the dialog stays open for a new entry.
        /// </summary>
        private void OnlineContainerErrorMessage(List<string> errorMsgList)
        {
            AlertDialog dialog = null;
            string error = errorMsgList != null && errorMsgList.Count() > 0 ? errorMsgList[0] : Resources.GetString(Resource.String.PI_OperationNotAllowedLbl);
            dialog = ShowPopupOk(string.Format("{0} : {1}", Resources.GetString(Resource.String.PI_ErrorMsgLbl), error), (s, e) =>
            {
                DismissDialog(dialog);
                if (errorMsgList != null && errorMsgList.Count > 0)
                {
                    errorMsgList.RemoveAt(0);
                }
                if (errorMsgList != null && errorMsgList.Count > 0)
                {
                    barcodeEntry.Text = string.Empty; //Added an empty text so that the user can rescan the
                    OnlineContainerErrorMessage(errorMsgList);
                }
            });
        }
    }
}
