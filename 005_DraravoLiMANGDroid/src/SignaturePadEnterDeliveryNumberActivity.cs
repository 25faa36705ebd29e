/*
 * Takes a delivery number for the signature pad and hands it to the signature pad controller; the
 * number comes either from the text field, submitted with the continue button, or from the
 * scanner. SubmitDeliveryNumber first validates the input, then sends it as a barcode event to the
 * controller's reference number target. Only when the controller answers with its Next navigation
 * order is the number stored as the delivery context and the screen finished with Success. A
 * failed check or answer plays the error rumble and shows the controller's message under the
 * field; typing clears that message again.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Controllers;
using Draravo.LiMA_NG.HardwareAbstraction;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The mobile signature pad's first screen: the delivery number is typed or scanned, checked by
    /// the signature pad controller and kept in its context for the signature screen.
    /// </summary>
    [Activity(Label = "SignaturePadEnterDeliveryNumberActivity", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SignaturePadEnterDeliveryNumberActivity : LNGActivity
    {
        EditText etDeliveryNumber;
        TextView lblErrorMsg;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.SignaturePadEnterDeliveryNumber);

                etDeliveryNumber = FindViewById<EditText>(Resource.Id.edit_enterrefnumview_deliveryNumValue);
                lblErrorMsg = FindViewById<TextView>(Resource.Id.lblErrorMsg);
                // Any edit clears the shown error, so a message about an earlier number does not
                // stay next to the new one.
                etDeliveryNumber.TextChanged += delegate
                {
                    lblErrorMsg.Text = string.Empty;
                };
                FindViewById<Button>(Resource.Id.btnContinue).Click += (s, e) => SubmitDeliveryNumber(etDeliveryNumber.Text);
            }
            catch (Exception e)
            {
                NGLog.Logger(nameof(OnCreate)).Error(e, "Exception");
            }
        }

        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            RunOnUiThread(() =>
            {
                // The scanned content is written into the field as well as submitted, so the
                // driver sees which number was checked.
                etDeliveryNumber.Text = barcode.Content;
                SubmitDeliveryNumber(barcode.Content);
            });
        }

        public override void OnBackPressed()
        {
            // Back ends the screen with Finished rather than the Success that an accepted number
            // gives.
            Finish(ProcessFlowConstants.actionResultCode.Finished);
        }

        private async void SubmitDeliveryNumber(string deliveryNumber)
        {
            try
            {
                var validation = GetController().ValidateUserInput((int)SignaturePadController.ControllerUserEventTarget.Target.EnterRefNum, deliveryNumber);
                if (validation.Result != LNGControllerResult.ResultCode.OK)
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    lblErrorMsg.Text = Convert.ToString(validation.Data);
                    return;
                }

                // A typed number takes the same path as a scan: it is wrapped in a barcode of
                // unknown symbology and sent as the barcode scan target.
                var result = await GetController().ProcessUserEvent((int)SignaturePadController.ControllerUserEventTarget.Target.EnterRefNum,
                    (int)SignaturePadController.EnterReferenceNumberView.TargetID.BarcodeScan, new LNGBarcode(deliveryNumber, BarcodeSymbology.BC_UNKNOWN));
                // The navigation order Next is cast to a result code for the comparison, so the
                // check only holds while both enums give Next the same number.
                if (result.Result == (LNGControllerResult.ResultCode)SignaturePadController.ControllerNavigationOrder.Get.Next)
                {
                    // The number becomes the delivery context only after the controller has
                    // accepted it.
                    GetController().SetContext(ContextID.DeliveryID, deliveryNumber);
                    Finish(ProcessFlowConstants.actionResultCode.Success);
                }
                else
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    lblErrorMsg.Text = Convert.ToString(result.Data);
                }
            }
            catch (Exception e)
            {
                NGLog.Logger(nameof(SubmitDeliveryNumber)).Error(e, "Exception");
            }
        }
    }
}
