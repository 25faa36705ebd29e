/*
 * A modal for entering a material number and quantity by hand, for plant inventory or, when
 * isCustomerInventory is set, for the NIPP audit screen. When the material field loses focus with
 * text in it, the plant controller looks the material up, and the submit button sends both fields.
 * Every controller answer goes through ProcessResult, which switches on the result code and then
 * on the Owner string. A failure shows error text under a field, a confirmation opens a yes/no
 * popup, and a success passes number, description and quantity to the host activity's DisplayData
 * and closes the modal. The descriptionEmpty flag is shared between the handlers: showing a
 * description clears it, and any edit of the material text sets it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// PlantInventory NICC Manual Modal
    /// </summary>
    internal class PINiccMaterialManualModal : LNGFragment
    {
        private Dialog dialog;
        private EditText qntyEntry;
        private EditText materialEntry;
        private Button submit;
        private TextView quntyErrtxt;
        private TextView materialErrTxt;
        private ILNGController plantController;
        /// <summary>
        /// Chooses which activity type this.Activity is cast to when results are shown: false means
        /// PlantInventoryMainActivity, true means ProcessingNippAudit.
        /// </summary>
        private bool isCustomerInventory = false;
        /// <summary>
        /// The flag is stored on the new instance, not in the bundle. If construction throws, the
        /// exception is logged and null is returned.
        /// </summary>
        public static PINiccMaterialManualModal NewInstance(Bundle bundle, bool isCustomerInventory = false)
        {
            PINiccMaterialManualModal manualModal = null;
            try
            {
                manualModal = new PINiccMaterialManualModal
                {
                    Arguments = bundle
                };
                manualModal.isCustomerInventory = isCustomerInventory;
            }
            catch (Exception ex)
            {
                NGLog.Logger("NewInstance").Error(ex, "Exception");
            }
            return manualModal;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // SetStyle only takes effect before the dialog is created, which is why it runs
                // here in OnCreate.
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.CustomDialogTheme);
                var dialog = this.Dialog;
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreate").Error(ex, "Exception");
            }
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();
                // The submit field is set in OnCreateView, which runs before OnStart. If that
                // method failed, submit is null and the exception is logged here.
                submit.Typeface = Android.Graphics.Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                // The window spans the full screen width, and its height is the screen height
                // minus 460 pixels, so a 1920-pixel screen gives 1460.
                this.Dialog.Window.SetLayout(this.Resources.DisplayMetrics.WidthPixels, this.Resources.DisplayMetrics.HeightPixels - 460);
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnStart").Error(ex, "Exception");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                view = inflater.Inflate(Resource.Layout.pi_icc_material_popup, container, false);
                plantController = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.PlantInventory);
                submit = view.FindViewById<Button>(Resource.Id.manualMatSubmit);
                ImageButton manualCloseBtn = view.FindViewById<ImageButton>(Resource.Id.manualMatCloseButton);
                materialEntry = view.FindViewById<EditText>(Resource.Id.manualMatNumber);
                qntyEntry = view.FindViewById<EditText>(Resource.Id.manualMatQty);
                quntyErrtxt = view.FindViewById<TextView>(Resource.Id.qntyErrorTxt);
                materialErrTxt = view.FindViewById<TextView>(Resource.Id.materialErrorTxt);
                // Long-press is turned off on the quantity field. The selection action mode on
                // both fields is replaced by TextEditorCallBack.
                qntyEntry.LongClickable = false;
                dialog = new Dialog(this.Activity.ApplicationContext);

                qntyEntry.TextChanged += QntyEntry_TextChanged;
                qntyEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();
                materialEntry.TextChanged += MaterialEntry_TextChanged;
                // Losing focus on the material field is what triggers the material lookup,
                // separately from submit.
                materialEntry.FocusChange += MaterialEntry_FocusChange;
                materialEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();
                submit.Click += (object sender, EventArgs e) =>
                {
                    saveManualData();
                };

                manualCloseBtn.Click += (object sender, EventArgs e) =>
                {
                    // The close button leaves the modal through the same Finish(null) call that
                    // the success branches use.
                    Finish(null);
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreateView").Error(ex, "Exception");

            }
            return view;
        }

        private async void MaterialEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                // The lookup runs only on focus loss and only when the trimmed material text is
                // non-empty. Quantity is sent untrimmed, and descriptionEmpty tells the controller
                // whether a description is already on screen.
                if (!string.IsNullOrEmpty(materialEntry.Text.Trim()) && e.HasFocus == false)
                {
                    var request = new Dictionary<string, object>
                    {
                        { "MaterialNumber",materialEntry.Text.Trim() },
                        { "IsICC", 0 },
                        { "Quantity",qntyEntry.Text },
                        { "descriptionEmpty", descriptionEmpty }
                    };

                    LNGControllerResult result = await plantController.ProcessUserEvent(
                        (int)ProcessFlowConstants.InteractionName.EnterMaterialNumber, (int)ProcessFlowConstants.ActionName.UIClosed, request);

                    await ProcessResult(result);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger("MaterialEntry_FocusChange").Error(ex, "Exception");
            }
        }
        /// <summary>
        /// True until ShowMaterialErrorDescription shows a description. MaterialEntry_TextChanged
        /// sets it back to true on every edit.
        /// </summary>
        private bool descriptionEmpty = true;

        /// <summary>
        /// Processes the result.
        /// </summary>
        /// <param name="result">The result.</param>
        private async Task ProcessResult(LNGControllerResult result)
        {
            Dialog dialog;
            // For failures the Owner string selects one of four display helpers, and each gets
            // Data as a string. Any other Owner changes nothing, and the modal stays open.
            if (result.Result == LNGControllerResult.ResultCode.Failed)
            {
                if (result.Owner == "MaterialErrorDescription")
                {
                    ShowMaterialErrorDescription(Convert.ToString(result.Data));
                }
                else if (result.Owner == "MaterialErrorText")
                {
                    ShowMaterialErrorText(Convert.ToString(result.Data));
                }
                else if (result.Owner == "ProcessNiccMaterial")
                {
                    ValidateNiccInputs(Convert.ToString(result.Data));
                }
                else if (result.Owner == "QuantityErrorText")
                {
                    ShowQuantityErrorText(Convert.ToString(result.Data));
                }

            }
            else if (result.Result == LNGControllerResult.ResultCode.Confirmation)
            {
                // For a NIPP confirmation, "yes" closes the modal and sends VerifyNippMatieral
                // with the trimmed material number as a plain string, not a dictionary. That
                // answer is routed through ProcessResult again.
                if (result.Owner == "ProcessNippMaterial")
                {
                    // The lambdas capture this local, so it must be definitely assigned before
                    // they are created. They later see the popup that ShowPopupYesNo returns.
                    dialog = null;
                    dialog = ShowPopupYesNo(Resource.String.pla_MessageNippMisplacedConfirm,
                        async (object s, EventArgs ev) =>
                        {
                            Finish(null);

                            dialog.Dismiss();
                            LNGControllerResult result1 = await plantController.ProcessUserEvent(
                                (int)ProcessFlowConstants.InteractionName.EnterMaterialNumber,
                                (int)ProcessFlowConstants.ActionName.VerifyNippMatieral, materialEntry.Text.Trim());

                            await ProcessResult(result1);
                        }, (object s, EventArgs ev) =>
                        {
                            // "No" keeps the modal open and empties and refocuses the material
                            // field so another number can be entered.
                            dialog.Dismiss();
                            materialEntry.Text = string.Empty;
                            materialEntry.RequestFocus();
                        });
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Successful)
            {
                // Success has three outcomes: ProcessNiccMaterial expects Data to be a string
                // array, Display expects a dictionary with MaterialNumber and MaterialDescription
                // keys, and UnKnownMaterial needs no Data.
                if (result.Owner == "ProcessNiccMaterial")
                {
                    await ProcessNiccMaterial((string[])result.Data);
                }
                else if (result.Owner == "Display")
                {
                    Dictionary<string, object> data = (Dictionary<string, object>)result.Data;
                    // Convert.ToInt32 throws on an empty or decimal quantity; the submit and focus
                    // handlers catch it.
                    if (!isCustomerInventory)
                    {
                        ((PlantInventoryMainActivity)(this.Activity)).DisplayData(null, Convert.ToString(data["MaterialNumber"]), Convert.ToString(data["MaterialDescription"]), 0, Convert.ToInt32(qntyEntry.Text.Trim()), 0);
                    }
                    else
                    {
                        ((ProcessingNippAudit)this.Activity).DisplayData(null, Convert.ToString(data["MaterialNumber"]), Convert.ToString(data["MaterialDescription"]), 0, Convert.ToInt32(qntyEntry.Text.Trim()), 0);
                    }

                    Finish(null);
                }
                else if (result.Owner == "UnKnownMaterial")
                {
                    // An unknown material is shown with the raw material text and an empty
                    // description. The text is not trimmed here, but the text handler has already
                    // uppercased it.
                    if (!isCustomerInventory)
                    {
                        ((PlantInventoryMainActivity)(this.Activity)).DisplayData(null, materialEntry.Text, string.Empty, 0, Convert.ToInt32(qntyEntry.Text.Trim()), 0);
                    }
                    else
                    {
                        ((ProcessingNippAudit)this.Activity).DisplayData(null, materialEntry.Text, string.Empty, 0, Convert.ToInt32(qntyEntry.Text.Trim()), 0);
                    }
                    
                    Finish(null);
                }
            }
        }

        private async Task ProcessNiccMaterial(string[] materialDescription)
        {
            // A null or empty array returns without doing anything, and the modal stays open.
            if (materialDescription == null || materialDescription.Length == 0)
            {
                return;
            }

            // A blank first description goes back to the controller with PISelectPopupOk, and that
            // answer is routed through ProcessResult. A non-blank one is shown right away. For
            // example, {""} causes another controller round trip, while {"X"} displays X and
            // closes the modal.
            if (string.IsNullOrWhiteSpace(materialDescription[0]))
            {
                var request = new Dictionary<string, object>
                    {
                        { "MaterialNumber",materialEntry.Text.Trim() },
                        { "MaterialDescription",materialDescription[0] },
                        { "Quantity",qntyEntry.Text },
                    };

                LNGControllerResult result = await plantController.ProcessUserEvent(
                    (int)ProcessFlowConstants.InteractionName.EnterMaterialNumber, (int)ProcessFlowConstants.ActionName.PISelectPopupOk, request);

                await ProcessResult(result);
            }
            else
            {
                if (!isCustomerInventory)
                {
                    ((PlantInventoryMainActivity)this.Activity).DisplayData(null, materialEntry.Text.ToUpper(), materialDescription[0], 0, Convert.ToInt32(qntyEntry.Text.Trim()), 0);
                }
                else
                {
                    ((ProcessingNippAudit)this.Activity).DisplayData(null, materialEntry.Text.ToUpper(), materialDescription[0], 0, Convert.ToInt32(qntyEntry.Text.Trim()), 0);
                }
                Finish(null);
            }

        }

        private void ShowMaterialErrorText(string message)
        {
            if (!string.IsNullOrWhiteSpace(message))
            {
                materialErrTxt.Text = message;
                // Clearing the text raises MaterialEntry_TextChanged, which hides the error if the
                // field has focus. Visibility and the red border are therefore set after the clear
                // so they are not undone.
                materialEntry.Text = string.Empty;

                materialErrTxt.Visibility = ViewStates.Visible;
                materialEntry.SetBackgroundResource(Resource.Drawable.roundTransparentBorderInvalid);
            }
        }

        /// <summary>
        /// Unlike the other quantity errors, this one keeps the entered value and only marks and
        /// focuses the field.
        /// </summary>
        private void ShowQuantityErrorText(string message)
        {
            qntyEntry.SetBackgroundResource(Resource.Drawable.roundTransparentBorderInvalid);
            quntyErrtxt.Text = message;
            quntyErrtxt.Visibility = ViewStates.Visible;
            qntyEntry.RequestFocus();
        }

        /// <summary>
        /// A description from the controller appears in the error slot but in black. The field is
        /// not cleared, and descriptionEmpty becomes false for the next focus-loss request.
        /// </summary>
        private void ShowMaterialErrorDescription(string message)
        {
            materialErrTxt.SetText(message, TextView.BufferType.Normal);
            materialErrTxt.Visibility = ViewStates.Visible;
            materialErrTxt.SetTextColor(Android.Graphics.Color.Black);
            descriptionEmpty = false;
        }

        /// <summary>
        /// async void: an exception here is caught and logged, like the other handlers.
        /// </summary>
        private async void saveManualData()
        {
            try
            {
                // The same request as the focus-loss lookup, but without descriptionEmpty, sent as
                // ManualSubmit.
                var request = new Dictionary<string, object>
                {
                    { "MaterialNumber",materialEntry.Text.Trim() },
                    { "IsICC", 0 },
                    { "Quantity",qntyEntry.Text }
                };

                LNGControllerResult result = await plantController.ProcessUserEvent(
                    (int)ProcessFlowConstants.InteractionName.EnterMaterialNumber, (int)ProcessFlowConstants.ActionName.ManualSubmit, request);

                await ProcessResult(result);
            }
            catch (Exception ex)
            {
                NGLog.Logger("saveManualData").Error(ex, "Exception");
            }
        }

        private void ValidateNiccInputs(string message)
        {
            // The message text alone picks the field: any message containing "material", in any
            // case, marks the material field. Everything else is treated as a quantity error.
            if (message.ToLower().Contains("material"))
            {
                materialErrTxt.Text = message;
                // Clearing the text and focusing the field run before the error is made visible,
                // because the text handler hides the error on a focused field.
                materialEntry.Text = string.Empty;
                materialEntry.RequestFocus();

                materialErrTxt.Visibility = ViewStates.Visible;
                materialEntry.SetBackgroundResource(Resource.Drawable.roundTransparentBorderInvalid);
            }
            else
            {
                quntyErrtxt.Text = message;
                // Clearing the quantity raises QntyEntry_TextChanged. Empty text skips the limit
                // check and resets the border, so the error state is applied afterwards.
                qntyEntry.Text = string.Empty;
                qntyEntry.RequestFocus();

                quntyErrtxt.Visibility = ViewStates.Visible;
                qntyEntry.SetBackgroundResource(Resource.Drawable.roundTransparentBorderInvalid);
            }
        }

        private void MaterialEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText et = sender as EditText;
            descriptionEmpty = true;
            // The error is cleared only while the field has focus, so clearing the text from code
            // on an unfocused field leaves a shown error in place.
            if (et.HasFocus)
            {
                materialErrTxt.Error = null;
                materialErrTxt.Visibility = ViewStates.Invisible;
                et.SetBackgroundResource(Resource.Drawable.roundTransparentBorder);
            }
            // Setting Text raises this handler again. On the second pass no lowercase remains, so
            // the recursion stops there.
            if (materialEntry.Text.Any(Char.IsLower)) { materialEntry.Text = materialEntry.Text.ToUpper(); }
            // Replacing Text resets the cursor, so the caret is moved to the end. Typing "ab1"
            // leaves "AB1" with the caret at 3, even when the edit was made mid-text.
            materialEntry.SetSelection(materialEntry.Text.Length);
        }

        private void QntyEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText et = sender as EditText;
            // Text that cannot be parsed, such as a lone "." or "-", skips the limit check. Values
            // above 99999, e.g. 100000, clear the field.
            float qntyValue;
            if (!string.IsNullOrEmpty(qntyEntry.Text) && float.TryParse(qntyEntry.Text, out qntyValue) && qntyValue > 99999)
            {
                ShowNiccQuantityError(GetString(Resource.String.pla_NiccQuantityLimit));
                return;
            }
            // Reached only when the value is within the limit or cannot be parsed. The error is
            // cleared only while the field has focus.
            if (et.HasFocus)
            {
                quntyErrtxt.Error = null;
                quntyErrtxt.Visibility = ViewStates.Invisible;
                et.SetBackgroundResource(Resource.Drawable.roundTransparentBorder);
            }
        }

        private void ShowNiccQuantityError(string errorMsg)
        {
            // Emptying the field re-enters QntyEntry_TextChanged, which may reset the border and
            // hide the error. The lines after it then set the invalid state again.
            qntyEntry.Text = string.Empty;
            qntyEntry.SetBackgroundResource(Resource.Drawable.roundTransparentBorderInvalid);
            quntyErrtxt.Text = errorMsg;
            quntyErrtxt.Visibility = ViewStates.Visible;
        }
    }
}
