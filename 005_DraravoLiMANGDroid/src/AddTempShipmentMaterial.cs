/*
 * A full-screen dialog for entering a material number during shipment control. It reuses the base
 * material-entry dialog's layout and barcode handling. On submit it asks the hosting
 * ShipmentControlProcessingActivity to validate the trimmed number. A Failure result shows the
 * returned message inline with an error sound, while a Success result closes the dialog through
 * Finish with the number and its description. OnCreate must run before submit, because it captures
 * the host activity that submit calls into.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Droid
{
    public class AddTempShipmentMaterial : AddMaterialDD
    {
        /// <summary>
        /// Captured in OnCreate. If the host is another activity type, the cast throws, the error
        /// is logged and this stays null.
        /// </summary>
        private ShipmentControlProcessingActivity activity;
        /// <summary>
        /// The number last sent for validation, kept so the success branch can return it with the
        /// description.
        /// </summary>
        private string validatedMaterial;

        /// <summary>
        /// Returns null only if construction throws; that exception is logged.
        /// </summary>
        public static AddTempShipmentMaterial NewInstance()
        {
            try
            {
                var frag = new AddTempShipmentMaterial();
                return frag;
            }

            catch (Exception ex)
            {
                NGLog.Logger().Information(ex, "Exception");
            }
            return null;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // NoFrame together with the full-screen style lets the dialog fill the whole
                // screen.
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.Dialog_FullScreen);
                activity = (ShipmentControlProcessingActivity) this.Activity;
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
                return base.OnCreateView(inflater, container, savedInstanceState);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Information(ex, "Exception");
            }
            return null;
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                base.ProcessBarcode(barcode);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Information(ex, "Exception");
            }
        }

        /// <summary>
        /// Any exception here, including one from the validation call or from ProcessResult, ends
        /// in ShowUIValidation with its message.
        /// </summary>
        protected override async void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Trimmed so that surrounding whitespace is not part of the number that gets
                // validated.
                var material = this.edMatNum.Text.Trim();
                var response = await this.activity.ValidateICCMaterial(material);
                validatedMaterial = material;

                ProcessResult(response);
            }
            catch(Exception ex)
            {
                ShowUIValidation(ex.Message.ToString());
            }
        }

        private void ProcessResult(LNGControllerResult result)
        {
            // A result code other than Failure or Success leaves the dialog open with no feedback.
            if(result.Result == LNGControllerResult.ResultCode.Failure)
            {
                var resultMsg = result.Data as string;
                ShowUIValidation(resultMsg);
            }
            else if(result.Result == LNGControllerResult.ResultCode.Success)
            {
                // A Data value that is not a string dictionary, or one without the
                // MaterialDescription key, throws here; the submit handler then shows that
                // exception's message.
                var receivedObj = result.Data as Dictionary<string, string>;

                Finish(new AddTempShipmentMaterialResultPack()
                {
                    Material = validatedMaterial,
                    MaterialDescription = receivedObj["MaterialDescription"]
                });
            }
        }

        /// <summary>
        /// Logs the message, plays the error sound, shows the text and gives the input field the
        /// bordered background.
        /// </summary>
        private void ShowUIValidation(String errMsg)
        {
            NGLog.Logger().Error(errMsg, "Exception");

            CommonBase.playRumble(CommonBase.Sound.ERROR);
            this.txtErrorMsg.Text = errMsg;
            txtErrorMsg.Visibility = ViewStates.Visible;
            edMatNum.SetBackgroundResource(Resource.Drawable.edittext_borderline);
        }

        /// <summary>
        /// The value handed to Finish when validation succeeds.
        /// </summary>
        public struct AddTempShipmentMaterialResultPack
        {
            public string Material { get; set; }
            public string MaterialDescription { get; set; }
        }
    }
}
