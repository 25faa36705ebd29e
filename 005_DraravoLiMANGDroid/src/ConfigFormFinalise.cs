/*
 * Collects a receiver's name and a signature on a signature pad to finalise a configurable form,
 * submits them to the controller, and handles printing. OnCreate fills in a stored name and
 * signature points when the controller's data has a ReceiverName, and shows a print button only
 * when AskPrint is 1. Submit, the print button and the burger-menu print item each send the name,
 * a signature bitmap scaled to 305×246 and the raw points under task id 11. ProcessResult turns
 * each reply into a popup, a print run or closing the screen. Print passes its own reply back into
 * ProcessResult.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Controllers;
using Xamarin.Controls;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "ConfigFinaliseActivity", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConfigFormFinalise : LNGActivity
    {
        /// <summary>
        /// Identifies this screen to the controller in every ProcessUserEvent call in this class.
        /// </summary>
        private const int ConfigFormFinaliseTaskID = 11;

        /// <summary>
        /// These views are kept as fields because the submit handler, ProcessResult and
        /// NavigateToMainMenu read, clear or re-enable them after awaited controller calls.
        /// </summary>
        private Button btnSubmit;
        private TextView recieverName;
        private SignaturePadView signatureView;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ConfigFormFinal);
                InitializeBurgerMenu(Resource.Id.nav_view_single_delivery, Resource.Id.menu_toolbar, Resource.Id.drawer_layout);
                recieverName = FindViewById<TextView>(Resource.Id.txtRecieverName);
                // Capitalises each word of the typed name.
                recieverName.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagCapWords;
                signatureView = FindViewById<SignaturePadView>(Resource.Id.signature_pad);
                btnSubmit = FindViewById<Button>(Resource.Id.btnSubmitFinal);

                // Removes the caption, the signature line and the prompt, and sets a stroke width
                // of 3.
                signatureView.StrokeWidth = 3;
                signatureView.CaptionText = string.Empty;

                signatureView.SignatureLine.Visibility = ViewStates.Gone;

                signatureView.SignaturePromptText = string.Empty;
                // The returned dictionary is read for ReceiverName, Sign and AskPrint. An
                // exception here is logged by the catch below, and the rest of the setup is
                // skipped.
                var data = await GetController().GetInteractionData(null, (int)TripDeliveryController.UIView.DriverSignaturePageView, (int)TripDeliveryController.TripDeliveryProccessUI.OptionsMenu) as Dictionary<string, object>;
               
                if (data.ContainsKey(ProcessFlowConstants.ReceiverName))
                {
                    recieverName.Text = Convert.ToString(data[ProcessFlowConstants.ReceiverName]);
                    // When a name was stored, the signature is restored from the points held under
                    // "Sign".
                    signatureView.LoadPoints(data["Sign"] as System.Drawing.PointF[]);
                }
                else
                {
                    recieverName.Text = String.Empty;
                    signatureView.Clear();
                }
                // Submit becomes clickable again here because BtnSubmit_Click turns it off on each
                // press.
                btnSubmit.Clickable = true;
                btnSubmit.Click += BtnSubmit_Click;

                ImageButton btnPrint = FindViewById<ImageButton>(Resource.Id.btnFinalPrint);
                // If AskPrint is missing, this throws KeyNotFoundException, which is logged, and
                // the print button keeps its layout default visibility with no handler.
                if (System.Convert.ToInt32(data["AskPrint"]) == 1)
                {
                    btnPrint.Visibility = ViewStates.Visible;

                    btnPrint.Click += async (s, e) =>
                    {

                            // Builds the image the same way as the submit and menu paths. A null
                            // image is passed on unscaled.
                            var printBitmap = signatureView.GetImage(Android.Graphics.Color.Black, Android.Graphics.Color.White, true, true);
                            if (printBitmap != null)
                            {
                                // All three paths scale to the same fixed 305×246 size with
                                // filtering.
                                printBitmap = Android.Graphics.Bitmap.CreateScaledBitmap(printBitmap, 305, 246, true);
                            }

                            Dictionary<string, object> csAttr = new Dictionary<string, object>
                        {
                            {"RecieverName",recieverName.Text },
                            {ProcessFlowConstants.Bitmap, printBitmap},
                            {ProcessFlowConstants.SignPoints, signatureView.Points},
                        };

                        LNGControllerResult result = await GetController()
                            .ProcessUserEvent(ConfigFormFinaliseTaskID, TripDeliveryController.TripUserEvents.PrintForm, csAttr);
                        await ProcessResult(result);
                    };
                }
                else
                {
                    btnPrint.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Handles only the signed-form print item: it sends the same attributes as the print
        /// button, but as a PrintFormInMenuClick event, then reports the item as handled. Every
        /// other item goes to the base handler.
        /// </summary>
        protected override async System.Threading.Tasks.Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            if (itemID == Resource.Id.nav_signed_form_print)
            {
                var printBitmap = signatureView.GetImage(Android.Graphics.Color.Black, Android.Graphics.Color.White, true, true);
                if (printBitmap != null)
                {
                    printBitmap = Android.Graphics.Bitmap.CreateScaledBitmap(printBitmap, 305, 246, true);
                }

                Dictionary<string, object> csAttr = new Dictionary<string, object>
                {
                    {"RecieverName",recieverName.Text },
                    {ProcessFlowConstants.Bitmap, printBitmap},
                    {ProcessFlowConstants.SignPoints, signatureView.Points},
                };

                LNGControllerResult result = await GetController()
                    .ProcessUserEvent(ConfigFormFinaliseTaskID, TripDeliveryController.TripUserEvents.PrintFormInMenuClick, csAttr);
                await ProcessResult(result);
                return true;
            }
            else
            {
                return await base.HandleBurgerMenuItemSelection(itemID);
            }
        }

        /// <summary>
        /// Sends the name, blank flag, scaled bitmap, points and optional PNG bytes as a
        /// HandleConfigForm event. The controller receives SignIsBlank and decides what a blank pad
        /// means.
        /// </summary>
        private async void BtnSubmit_Click(object sender, EventArgs e)
        {
            // Blocks repeat presses. Only a ShowError owned by Submit, NavigateToMainMenu, or
            // OnCreate turns it back on.
            btnSubmit.Clickable = false;

            var bitmap = signatureView.GetImage(
                Android.Graphics.Color.Black,
                Android.Graphics.Color.White,
                true,
                true);
            if (bitmap != null)
            {
                bitmap = Android.Graphics.Bitmap.CreateScaledBitmap(bitmap, 305, 246, true);
            }
            byte[] bitmapData = null;

            // PNG bytes are produced only when all three conditions hold. For example, name "Ann",
            // a drawn signature and an enabled pad give bytes, while an empty name leaves
            // BitmapData null.
            if (!string.IsNullOrEmpty(recieverName.Text) && !signatureView.IsBlank && signatureView.Enabled)
            {
                var noCaptionBitmap = signatureView.GetImage(Android.Graphics.Color.Black, Android.Graphics.Color.White, false, true);

                using (var bitmapStream = new System.IO.MemoryStream())
                {
                    // PNG is lossless, so the quality argument of 0 does not reduce the image.
                    noCaptionBitmap.Compress(Bitmap.CompressFormat.Png, 0, bitmapStream);
                    bitmapData = bitmapStream.ToArray();
                }
            }

            Dictionary<string, object> csAttr = new Dictionary<string, object>
            {
                {"RecieverName",recieverName.Text },
                {ProcessFlowConstants.SignIsBlank, signatureView.IsBlank },
                {ProcessFlowConstants.Bitmap, bitmap},
                {ProcessFlowConstants.SignPoints, signatureView.Points},
                {ProcessFlowConstants.BitmapData, bitmapData}
            };

            LNGControllerResult result = await GetController()
                .ProcessUserEvent(ConfigFormFinaliseTaskID, TripDeliveryController.TripUserEvents.HandleConfigForm, csAttr);

            await ProcessResult(result);
        }

        private async Task ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.ShowError)
            {
                // Submit is re-enabled only when the error belongs to the submit step. Errors from
                // printing leave it disabled.
                if (result.Owner == TripDeliveryController.TripUIViewHolder.Submit.ToString())
                {
                    btnSubmit.Clickable = true;
                }

                CommonBase.playRumble(CommonBase.Sound.Error);
                ShowPopupOk(Convert.ToString(result.Data));
            }
            // The controller's question whether to print (PrintAfter Question).
            else if (result.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                ShowPopupYesNo(Convert.ToString(result.Data),
                    async (s, e) => { await Print(); },
                    (s, e) => { NavigateToMainMenu(ProcessFlowConstants.actionResultCode.RetryPrint); });
            }
            else if (result.Result == LNGControllerResult.ResultCode.Navigate)
            {
                // The Owner decides the payload's shape. SingleDeliverySignScreen sends a Tuple
                // whose second item is the code, while ConfigurePrinter and every other owner send
                // a bare actionResultCode.
                if(result.Owner == TripDeliveryController.TripUIViewHolder.SingleDeliverySignScreen.ToString())
                {
                    var dataVal = (result.Data as System.Tuple<string, ProcessFlowConstants.actionResultCode>);
                    Finish(dataVal.Item2);
                }
                else if (result.Owner == "ConfigurePrinter")
                {
                    Finish((ProcessFlowConstants.actionResultCode)result.Data);
                }
                else
                {
                    // Any other owner goes through NavigateToMainMenu, which also clears the name
                    // and signature before closing.
                    NavigateToMainMenu((ProcessFlowConstants.actionResultCode)result.Data);
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                 await Print();
            }
        }

        /// <summary>
        /// Clears the name box and the pad, and also nulls the first entries of the shared
        /// signModel Sign and ReceiverName arrays, so this signature is not kept there after
        /// leaving.
        /// </summary>
        private void NavigateToMainMenu(ProcessFlowConstants.actionResultCode code)
        {
            recieverName.Text = String.Empty;
            signatureView.Clear();
            Model.signModel.Sign[0] = null;
            Model.signModel.ReceiverName[0] = null;

            btnSubmit.Clickable = true;
            Finish(code);
        }

        /// <summary>
        /// Shows progress while the controller prints, hides it, then handles the outcome through
        /// ProcessResult. A Success result loops back here and prints again.
        /// </summary>
        private async System.Threading.Tasks.Task Print()
        {
            ProgressDialog dialog = null;
            ShowProgressBar(ref dialog, Resources.GetString(Resource.String.msgPrinting));
            LNGControllerResult result = await GetController()
                .ProcessUserEvent(ConfigFormFinaliseTaskID, TripDeliveryController.TripUserEvents.Print, null);
            HideProgressBar(dialog);
            await ProcessResult(result);
        }

        /// <summary>
        /// Back closes with Success without submitting anything.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                Finish(ProcessFlowConstants.actionResultCode.Success);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }
}
