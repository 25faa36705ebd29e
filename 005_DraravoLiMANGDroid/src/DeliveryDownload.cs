/*
 * Downloads a delivery or a shipment by the number the driver types or scans. OnCreate reads the
 * flow from the "data" bundle, asks the controller for preprocessing data to prefill and shape the
 * number field, and wires the buttons. Typing and scanning both end in DownloadNumber, which sends
 * the number to the controller under the Download interaction. The controller's answer then either
 * shows an error, shows a popup, or finishes with the result code of the current flow. Back first
 * reports a cancel event to the controller and then leaves.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Downloads the delivery (single delivery flow, "IsSingleDelivery" true) or the shipment
    /// (multiple delivery flow) whose number the driver types or scans (single delivery
    /// controller). The single delivery flow goes on with resultOK, resultCancelled and
    /// resultConfigurePrinter, the multiple delivery flow with FORWARD, BACK and SUBFLOW.
    /// </summary>
    [Activity(Label = "DeliveryDownload", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DeliveryDownload : LNGActivity
    {
        /// <summary>
        /// Every event this screen sends to the controller is sent under this one interaction id;
        /// only the event number differs.
        /// </summary>
        private const int Download = (int)SingleDeliveryController.Interaction.DownloadDelivery;
        private const int DownloadEvent = 0, CancelEvent = 1, PrintAdrEvent = 8;

        private bool isSingleDelivery;
        /// <summary>
        /// Set only by ProcessBarcode and cleared after each download attempt, so the ManualEntry
        /// flag describes just the attempt that is running.
        /// </summary>
        private bool isScanned;
        private EditText etNumber;
        private TextView tvError;
        private ProgressDialog progressDialog;

        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.delivery_download);
                // With no bundle the screen runs the single delivery flow. A bundle without the
                // key gives false from GetBoolean, which means the multiple delivery flow.
                isSingleDelivery = Intent.GetBundleExtra("data")?.GetBoolean("IsSingleDelivery") ?? true;
                etNumber = FindViewById<EditText>(Resource.Id.etDownloadNumber);
                tvError = FindViewById<TextView>(Resource.Id.tvDownloadError);
                FindViewById<TextView>(Resource.Id.tvDownloadTitle).Text = Resources.GetString(isSingleDelivery ? Resource.String.DownloadDeliveryTitle : Resource.String.DownloadShipmentTitle);
                etNumber.Hint = Resources.GetString(isSingleDelivery ? Resource.String.DeliveryNumberHint : Resource.String.ShipmentNumberHint);
                // Any edit hides the previous error, including the text a scan writes into the
                // field.
                etNumber.TextChanged += (s, e) => tvError.Visibility = ViewStates.Gone;

                var data = await GetController().GetInteractionData(isSingleDelivery, (int)SingleDeliveryController.ControllerInteraction.SingleDeliveryPreProcessing);
                // The field is left empty when there is no data or the stored value is not a
                // string.
                etNumber.Text = data?["DeliveryNumber"] as string ?? string.Empty;
                // The number is entered on the numeric keypad where deliveries are numbered.
                if (data != null && Convert.ToBoolean(data["InputType"]))
                {
                    etNumber.InputType = Android.Text.InputTypes.ClassNumber;
                }

                // Both button handlers are attached before barcode registration, and the field
                // already exists, because ProcessBarcode writes to it.
                FindViewById<Button>(Resource.Id.btnDownload).Click += async (s, e) => await DownloadNumber();
                FindViewById<Button>(Resource.Id.btnDownloadPrinter).Click += (s, e) =>
                    Finish(isSingleDelivery ? actionResultCode.resultConfigurePrinter : actionResultCode.SUBFLOW);
                RegisterForBarcodes();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            // Barcode delivery is marshalled to the UI thread because the handler writes to the
            // EditText.
            RunOnUiThread(async () =>
            {
                etNumber.Text = barcode.Content;
                // Set before the download so the controller receives ManualEntry false for a
                // scanned number.
                isScanned = true;
                await DownloadNumber();
            });
        }

        public override async void OnBackPressed()
        {
            // The cancel is awaited, so the controller has handled it before the screen finishes.
            await GetController().ProcessUserEvent(Download, CancelEvent, null);
            Finish(isSingleDelivery ? actionResultCode.resultCancelled : actionResultCode.BACK);
        }

        private async System.Threading.Tasks.Task DownloadNumber()
        {
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.DownloadingDelivery));
            LNGControllerResult result;
            try
            {
                // The number is trimmed before sending; for example, " 8001234 " typed by hand
                // goes out as "8001234" with ManualEntry true.
                result = await GetController().ProcessUserEvent(Download, DownloadEvent, new Dictionary<string, object>
                {
                    { "DeliveryNumber", etNumber.Text.Trim() },
                    { "ManualEntry", !isScanned }
                });
            }
            finally
            {
                // This runs even when ProcessUserEvent throws, so the progress dialog never stays
                // open and the scan flag is always cleared.
                HideProgressBar(progressDialog);
                isScanned = false;
            }
            // A null result leaves the screen as it is, with no message.
            if (result == null)
            {
                return;
            }
            // On ShowError the result's Data is the message text, and the driver stays on the
            // screen to correct the number.
            if (result.Result == LNGControllerResult.ResultCode.ShowError)
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                tvError.Text = result.Data as string;
                tvError.Visibility = ViewStates.Visible;
            }
            else if (result.Data is Dictionary<string, object> popup && popup.ContainsKey("PopUpMessage"))
            {
                // The popup check comes before the FinishWithResult check, so any non-error result
                // that carries PopUpMessage shows the popup first and the screen finishes only
                // when the popup is closed.
                string message = popup["PopUpMessage"] as string;
                if (isSingleDelivery)
                {
                    // The delivery carries dangerous goods: its ADR document may be printed first.
                    ShowPopupYesNo(message, async (s, e) =>
                    {
                        // Answering yes sends the print event and finishes after it completes.
                        // Answering no finishes at once with the same result.
                        await GetController().ProcessUserEvent(Download, PrintAdrEvent, null);
                        Finish(actionResultCode.resultOK);
                    }, (s, e) => Finish(actionResultCode.resultOK));
                }
                else
                {
                    ShowPopupOk(message, (s, e) => Finish(actionResultCode.FORWARD));
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                // Any other result code keeps the screen open.
                Finish(isSingleDelivery ? actionResultCode.resultOK : actionResultCode.FORWARD);
            }
        }
    }
}
