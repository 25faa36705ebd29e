/*
 * Shows a purchase order number in an editable dialog and submits the edited value through the
 * hosting activity. NewInstance stores a starting number, which OnCreateView puts in the text box.
 * When the shared TripDeliveryInfo holds a delivery id other than 0 or -1, the number is also
 * fetched from a TripDeliveryProcessing host and replaces the starting one. While typing, an
 * inline error appears whenever the box is blank. On submit, that same delivery-id test chooses
 * the path: validate and save through TripDeliveryProcessing, or update through
 * SingleDeliveryProcessing. The dialog closes only when the controller call returns Success, so
 * the host must be of the type that branch casts Activity to.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Controllers;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    public class ChangePurchaseOrderNumber : LNGFragment
    {
        /// <summary>
        /// What the single delivery screen asks its controller for when it opens this dialog.
        /// </summary>
        public enum Mode
        {
            PurchaseOrder
        }

        /// <summary>
        /// Holds the number put into the text box when the view is built. NewInstance replaces it
        /// with its argument, and a successful GetPurchaseOrderNumber overwrites it again.
        /// </summary>
        private string orderNum = string.Empty;
        private EditText txtPurchaseOrderNum;
        private TextView tvPurchaseOrderNumErr;

        /// <summary>
        /// Uses the bundle as the fragment's Arguments and keeps the starting number. Any exception
        /// is logged and null is returned, so a caller gets null instead of an exception.
        /// </summary>
        public static ChangePurchaseOrderNumber NewInstance(Bundle bundle, bool returItem,
            Model.Delivery tripDelivery, string orderNumber = null)
        {
            ChangePurchaseOrderNumber fragment = null;
            try
            {
                fragment = new ChangePurchaseOrderNumber();
                fragment.Arguments = bundle;
                fragment.orderNum = orderNumber;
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
                // Applies the dialog style in OnCreate, before OnCreateView builds the view.
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.DialogTheme);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View Dialog = null;
            try
            {
                // Passes false so the inflated layout is not attached to the container here.
                Dialog = inflater.Inflate(Resource.Layout.SingleDelivery, container, false);

                txtPurchaseOrderNum = Dialog.FindViewById<EditText>(Resource.Id.tbxPONumber);
                tvPurchaseOrderNumErr = Dialog.FindViewById<TextView>(Resource.Id.tvPONumberError);
                Dialog.FindViewById<Button>(Resource.Id.btnSubmit).Click += BtnContinue_Click;

                // A delivery id of 0 or -1 is treated as no trip delivery. The same test in
                // BtnContinue_Click selects which host type the submit uses.
                if (!string.IsNullOrEmpty(Convert.ToString(TripDeliveryInfo.Instance.DeliveryId)) && TripDeliveryInfo.Instance.DeliveryId != 0 && TripDeliveryInfo.Instance.DeliveryId != -1)
                {
                    GetPurchaseOrderNumber();
                }
                txtPurchaseOrderNum.Text = orderNum;

                // Attached after the initial Text assignment, so showing a null or empty starting
                // number does not pop up the blank-number error. The later assignment in
                // GetPurchaseOrderNumber does raise this handler.
                txtPurchaseOrderNum.TextChanged += TxtPurchaseOrderNum_TextChanged; ;
                // Closing with the X finishes with a null result and saves nothing.
                Dialog.FindViewById<ImageButton>(Resource.Id.imgBtnClose).Click += (s, e) => { Finish(null); };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return Dialog;
        }

        /// <summary>
        /// Asks the host for the stored number and, on Success, reads the PurchaseOrderNumber key
        /// from the result dictionary into both the field and the box. Any other result code leaves
        /// the current text unchanged.
        /// </summary>
        private async void GetPurchaseOrderNumber()
        {
            LNGControllerResult result = await ((TripDeliveryProcessing)Activity).GetPurchaseOrderNumber();
            var resData = result.Data as Dictionary<string, object>;
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                orderNum = resData[ProcessFlowConstants.PurchaseOrderNumber] as string;
                txtPurchaseOrderNum.Text = orderNum;
            }
        }

        /// <summary>
        /// Checks the box after every edit. For example, "  " shows the error text, while "PO1"
        /// hides the label. Invisible, rather than Gone, keeps the label's space in the layout.
        /// </summary>
        private void TxtPurchaseOrderNum_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(txtPurchaseOrderNum.Text))
            {
                tvPurchaseOrderNumErr.Text = Resources.GetString(Resource.String.error_Purchase_Order_Number);
                tvPurchaseOrderNumErr.Visibility = ViewStates.Visible;
            }
            else { tvPurchaseOrderNumErr.Visibility = ViewStates.Invisible; }
        }

        private async void BtnContinue_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(Convert.ToString(TripDeliveryInfo.Instance.DeliveryId)) && TripDeliveryInfo.Instance.DeliveryId != 0 && TripDeliveryInfo.Instance.DeliveryId != -1)
                {
                    // Validation runs synchronously. Warning shows the message the controller
                    // supplies under ErrorMsg, Success goes on to save, and any other code leaves
                    // the dialog open with no message.
                    LNGControllerResult resultValidate = ((TripDeliveryProcessing)Activity).ValidateUserInput(txtPurchaseOrderNum.Text);

                    var data = resultValidate.Data as Dictionary<string, object>;
                    if (resultValidate.Result == LNGControllerResult.ResultCode.Warning)
                    {
                        CommonBase.playRumble(CommonBase.Sound.Error);
                        tvPurchaseOrderNumErr.Visibility = ViewStates.Visible;
                        tvPurchaseOrderNumErr.Text = data[ProcessFlowConstants.ErrorMsg] as string;
                    }
                    else if (resultValidate.Result == LNGControllerResult.ResultCode.Success)
                    {
                        // Closes only after the save reports Success; any other result keeps the
                        // dialog open without a message.
                        LNGControllerResult result = await((TripDeliveryProcessing)Activity).SavePurchageOrderNumber(txtPurchaseOrderNum.Text);
                        if (result.Result == LNGControllerResult.ResultCode.Success)
                        {
                            Finish();
                        }
                    }
                }
                else
                {
                    // With no trip delivery, the number goes to a SingleDeliveryProcessing host
                    // instead, with no separate validation step.
                    LNGControllerResult result = await((SingleDeliveryProcessing)Activity).UpdatePurchaseOrder(txtPurchaseOrderNum.Text);
                    if(result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        Finish();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during submit, including a host of the wrong type for this branch,
                // is signalled with a rumble and its message shown in the error label.
                CommonBase.playRumble(CommonBase.Sound.Error);
                tvPurchaseOrderNumErr.Visibility = ViewStates.Visible;
                tvPurchaseOrderNumErr.Text = ex.Message;
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }
}
