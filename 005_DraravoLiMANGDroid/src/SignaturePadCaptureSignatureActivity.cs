/*
 * Collects a signer's name and a drawn signature for the signature pad flow and submits them to
 * the controller. OK first validates the name, image and stroke points synchronously. It then
 * sends them as the Lde event and finishes with Success when the controller answers OK. A non-OK
 * answer from either step goes to ProcessControllerResult. The print layout button sends the Back
 * event and also passes the answer to ProcessControllerResult. The back key finishes with
 * Finished.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Controllers;
using Xamarin.Controls;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The mobile signature pad's second screen: the signer's name and signature are checked by the
    /// signature pad controller, which marks the delivery delivered and stores its receipt.
    /// </summary>
    [Activity(Label = "SignaturePadCaptureSignatureActivity", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SignaturePadCaptureSignatureActivity : LNGActivity
    {
        EditText etSignerName;
        SignaturePadView signaturePad;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.SignaturePadCaptureSignature);

                etSignerName = FindViewById<EditText>(Resource.Id.edit_signaturepad_signerName);
                signaturePad = FindViewById<SignaturePadView>(Resource.Id.signatureView);
                FindViewById<Button>(Resource.Id.btnOk).Click += BtnOk_Click;
                FindViewById<Button>(Resource.Id.selectPrintlayout).Click += BtnSelectPrintLayout_Click;
            }
            catch (Exception e)
            {
                NGLog.Logger(nameof(OnCreate)).Error(e, "Exception");
            }
        }

        public override void OnBackPressed()
        {
            // Back asks the controller nothing and finishes with Finished.
            Finish(ProcessFlowConstants.actionResultCode.Finished);
        }

        /// <summary>
        /// The receipt's layout is chosen from the printer layouts the server sent: the controller
        /// names the layout type and the flow shows the layout choice, then this screen again.
        /// </summary>
        private async void BtnSelectPrintLayout_Click(object sender, EventArgs e)
        {
            try
            {
                // The layout choice is requested through the main view's Back target id, and
                // ProcessControllerResult acts on the reply.
                ProcessControllerResult(await GetController().ProcessUserEvent((int)SignaturePadController.ControllerUserEventTarget.Target.Main,
                    (int)SignaturePadController.MainView.TargetID.Back, null));
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(BtnSelectPrintLayout_Click)).Error(ex, "Exception");
            }
        }

        private async void BtnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // A blank pad is sent as a null image rather than as a white bitmap, and the
                // stroke points go along with it.
                var signature = new SignaturePadMainResultContainer(etSignerName.Text,
                    signaturePad.IsBlank ? null : signaturePad.GetImage(Color.Black, Color.White), signaturePad.Points);

                // Validation is synchronous and must return OK before the Lde event is sent; a
                // refusal is passed to ProcessControllerResult and stops here.
                var validation = GetController().ValidateUserInput((int)SignaturePadController.ControllerUserEventTarget.Target.Main, signature);
                if (validation.Result != LNGControllerResult.ResultCode.OK)
                {
                    ProcessControllerResult(validation);
                    return;
                }

                var result = await GetController().ProcessUserEvent((int)SignaturePadController.ControllerUserEventTarget.Target.Main,
                    (int)SignaturePadController.MainView.TargetID.Lde, signature);
                // Success is returned to the flow only for an OK answer; any other result goes to
                // ProcessControllerResult.
                if (result.Result == LNGControllerResult.ResultCode.OK)
                {
                    Finish(ProcessFlowConstants.actionResultCode.Success);
                }
                else
                {
                    ProcessControllerResult(result);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(BtnOk_Click)).Error(ex, "Exception");
            }
        }
    }
}
