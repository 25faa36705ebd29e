/*
 * Collects an ID, name, address and postal code for a manually created delivery target and submits
 * them through the controller. OnCreate reads a flag from the controller that picks one of two
 * modes. Customer mode relabels the headings and hides the supply-direction choice; work-centre
 * mode keeps the layout as it is. On Create, the fields go into mode-specific keys and are
 * validated, then sent as a create-delivery event, and a complete result finishes the activity
 * with the action code it returns. A validation error is routed by owner name to the matching
 * field's error text, and typing into a field clears that field's error.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Text;
using Android.Widget;
using Android.OS;
using Android.Views;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "CreateManualDeliveryActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateManualDeliveryActivity : LNGActivity
    {
        EditText idViewEditText;
        EditText nameViewEditText;
        EditText addressViewEditText;
        EditText postalCodeEditText;
        TextView idErrorText;
        TextView nameErrorText;
        TextView addressErrorText;
        TextView postalCodeErrorText;
        TextView errSelectDirection;
        RadioGroup supplydirectioRadioGroup;
        /// <summary>
        /// BtnCreate_Click reads this to choose both the input keys and the view id, so the mode
        /// cannot change after creation.
        /// </summary>
        bool isCustomDelivery;
        public override void OnBackPressed()
        {
            try
            {
                // Back leaves the same way as the Cancel button: it finishes with a cancel result
                // and no data.
                Finish(ProcessFlowConstants.actionResultCode.ActionResultCancel, null);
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
                base.OnCreate(savedInstanceState);
                // The held context flag picks the mode once per creation; every later branch
                // (labels, keys sent, error routing) depends on this value. The flow holds it
                // under its request code for this screen, 7920.
                isCustomDelivery = Convert.ToBoolean(GetController().GetContext(7920));
                SetContentView(Resource.Layout.CreateManualDelivery);
                idViewEditText = FindViewById<EditText>(Resource.Id.et_WorkCentreId);
                idErrorText = FindViewById<TextView>(Resource.Id.et_WorkCentreIdErr);
                // Each field clears only its own error as soon as the user edits it, so a message
                // from the last submit does not linger.
                idViewEditText.TextChanged += (sender, args) =>
                {
                    HideErrorMessage(idViewEditText, idErrorText);
                };
                nameViewEditText = FindViewById<EditText>(Resource.Id.et_WorkCentreName);
                nameErrorText = FindViewById<TextView>(Resource.Id.et_WorkCentreNameErr);
                nameViewEditText.TextChanged += (sender, args) =>
                {
                    HideErrorMessage(nameViewEditText, nameErrorText);
                };
                addressViewEditText = FindViewById<EditText>(Resource.Id.et_WorkCentreAddress);
                addressErrorText = FindViewById<TextView>(Resource.Id.et_WorkCentreAddressErr);
                addressViewEditText.TextChanged += (sender, args) =>
                {
                    HideErrorMessage(addressViewEditText, addressErrorText);
                };
                postalCodeEditText = FindViewById<EditText>(Resource.Id.et_WorkCentrePostalCode);
                postalCodeErrorText = FindViewById<TextView>(Resource.Id.et_WorkCentrePostalCodeErr);
                postalCodeEditText.TextChanged += (sender, args) =>
                {
                    HideErrorMessage(postalCodeEditText, postalCodeErrorText);
                };
                var btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
                var btnCreate = FindViewById<Button>(Resource.Id.btnCreate);
                supplydirectioRadioGroup = FindViewById<RadioGroup>(Resource.Id.rbnSupplyDirection);
                // In customer mode only the label texts change and the same four EditTexts are
                // reused. The direction label and radio group are set Invisible, which keeps their
                // space in the layout.
                if (isCustomDelivery)
                {
                    var tvAddressViewHeading = FindViewById<TextView>(Resource.Id.tvAddressViewHeading);
                    var tvAddressViewText = FindViewById<TextView>(Resource.Id.tvAddressViewText);
                    var tvCreateWorkCenterHeading = FindViewById<TextView>(Resource.Id.tvCreateWorkCenterHeading);
                    var tvIDText = FindViewById<TextView>(Resource.Id.tvIDText);
                    var selectDirectionView = FindViewById<TextView>(Resource.Id.tvSelectDirection);
                    tvAddressViewHeading.SetText(Resource.String.manualCustomerAdress);
                    tvAddressViewText.SetText(Resource.String.manualCustomerName);
                    tvCreateWorkCenterHeading.SetText(Resource.String.createCustomerTitle);
                    tvIDText.SetText(Resource.String.manualCustomerId);
                    selectDirectionView.Visibility = ViewStates.Invisible;
                    supplydirectioRadioGroup.Visibility = ViewStates.Invisible;
                }
                btnCancel.Click += (sender, args) =>
                {
                    Finish(ProcessFlowConstants.actionResultCode.ActionResultCancel, null);
                };

                btnCreate.Click += BtnCreate_Click;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        /// <summary>
        /// The dialog stays null unless validation passes, so on the validation-error path the
        /// finally block passes null to HideProgressBar. Any exception, including a failed cast on
        /// the result data, is logged and the screen stays open.
        /// </summary>
        private async void BtnCreate_Click(object sender, EventArgs e)
        {
            ProgressDialog dialog = null;
            try
            {
                var currentInput = new Dictionary<string, object>();
                // Defaults to the work-centre view id; customer mode overwrites it. The same id is
                // used both to validate and to send the create event.
                var tripViews = TripDeliveryController.TripViews.CreateWCView;
                if (isCustomDelivery)
                {
                    currentInput.Add("CustomerNumber", idViewEditText.Text);
                    currentInput.Add("CustomerName", nameViewEditText.Text);
                    currentInput.Add("CustomerAddress", addressViewEditText.Text);
                    currentInput.Add("CustomerPostalCode", postalCodeEditText.Text);
                    currentInput.Add("IsCustomerDelivery", true);
                    tripViews = TripDeliveryController.TripViews.CreateManualCustomerView;
                }
                else
                {
                    currentInput.Add("PlantId", idViewEditText.Text);
                    currentInput.Add("PlantName", nameViewEditText.Text);
                    currentInput.Add("PlantAddress", addressViewEditText.Text);
                    currentInput.Add("PostalCode", postalCodeEditText.Text);
                    // True only when the inbound button is checked. With no button checked,
                    // CheckedRadioButtonId is -1, so the value is false.
                    currentInput.Add("IsSupplyDirection", supplydirectioRadioGroup.CheckedRadioButtonId == Resource.Id.rbnInboundData);
                    currentInput.Add("IsCustomerDelivery", false);
                }
                    

                // Validation runs before any server call, so a field error never shows the
                // progress dialog.
                var result = GetController().ValidateUserInput((int)tripViews, currentInput);
                if (result.Result == LNGControllerResult.ResultCode.ResultOK)
                {
                    // The dialog is passed by ref so that the dialog created here lands in the
                    // local variable and the finally block can hide it.
                    ShowProgressBar(ref dialog, Resources.GetString(Resource.String.contactingServer));
                    var createResult = await GetController().ProcessUserEvent((int)tripViews, (int)ProcessFlowConstants.processAction.processActionCreateDelivery, currentInput);
                    if (createResult.Result == LNGControllerResult.ResultCode.ResultComplete)
                    {
                        // The result's Data must be a dictionary whose "Data" entry holds an
                        // action result code, which becomes this activity's result. Any result
                        // other than ResultComplete leaves the screen open with no message.
                        Finish((ProcessFlowConstants.actionResultCode)(createResult.Data as Dictionary<string, object>)["Data"], null);
                    }
                }
                else if (result.Result == LNGControllerResult.ResultCode.ResultValidationError)
                {
                    // The text to show is read from the "message" entry of the error data.
                    var resultMessage = (result.Data as Dictionary<string, object>)["message"] as string;
                    // This chain maps the customer owners to fields. An owner that matches none of
                    // the eight names, in either chain, shows no message.
                    if (result.Owner == TripDeliveryController.TripUIViewHolder.cus_custNumber.ToString())
                        ShowErrorMessage(idViewEditText, idErrorText, resultMessage);
                    else if (result.Owner == TripDeliveryController.TripUIViewHolder.cus_custName.ToString())
                        ShowErrorMessage(nameViewEditText, nameErrorText, resultMessage);
                    else if (result.Owner == TripDeliveryController.TripUIViewHolder.cus_custAddress.ToString())
                        ShowErrorMessage(addressViewEditText, addressErrorText, resultMessage);

                    else if (result.Owner == TripDeliveryController.TripUIViewHolder.cus_custPostal.ToString())
                        ShowErrorMessage(postalCodeEditText, postalCodeErrorText, resultMessage);

                    // This is a separate chain, not an else of the one above. It maps the
                    // work-centre owners onto the same four fields.
                    if (result.Owner == TripDeliveryController.TripUIViewHolder.w_CentreIDView.ToString())
                        ShowErrorMessage(idViewEditText, idErrorText, resultMessage);
                    else if (result.Owner == TripDeliveryController.TripUIViewHolder.w_CentreNameView.ToString())
                        ShowErrorMessage(nameViewEditText, nameErrorText, resultMessage);
                    else if (result.Owner == TripDeliveryController.TripUIViewHolder.w_CentreAddressView.ToString())
                        ShowErrorMessage(addressViewEditText, addressErrorText, resultMessage);
                    else if (result.Owner == TripDeliveryController.TripUIViewHolder.w_CentrePostalView.ToString())
                        ShowErrorMessage(postalCodeEditText, postalCodeErrorText, resultMessage);
                }
                
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            finally
            {
                HideProgressBar(dialog);
            }


        }
        /// <summary>
        /// Restores the normal CustomEditText background and empties the text, so the hidden error
        /// view holds no stale message.
        /// </summary>
        private void HideErrorMessage(EditText editTxt, TextView errorMsg)
        {
            errorMsg.Visibility = ViewStates.Invisible;
            errorMsg.Text = string.Empty;
            editTxt.SetBackgroundResource(Resource.Drawable.CustomEditText);
        }

        /// <summary>
        /// Plays the rumble sound before showing the message and switching the field to the error
        /// background.
        /// </summary>
        private void ShowErrorMessage(EditText editTxt, TextView errorMsgObj, string errorMsg)
        {
            CommonBase.playRumble(CommonBase.Sound.Rumble);
            errorMsgObj.Visibility = ViewStates.Visible;
            errorMsgObj.SetText(errorMsg, TextView.BufferType.Normal);
            editTxt.SetBackgroundResource(Resource.Drawable.CustomEditTextError);
        }
    }
}
