/*
 * Lets the user enter or scan a trip number and hands it to the trip-delivery controller, which
 * decides where the flow goes next. Continue first asks the controller whether the trip is ready,
 * then sends the number for validation and branches on the result code. An input error clears the
 * field and shows a message, a path result may prompt to print an unprinted ADR report, and a done
 * result may start location tracking before finishing. Scanned barcodes take the same Continue
 * path, and Back or the ADR-language menu item end the activity with a result code.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.HardwareAbstraction;
using Android.Text;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "EnterTripNumber", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EnterTripNumber : LNGActivity
    {
        EditText etTripNo;
        /// <summary>
        /// Copied from CommonBase.isRspTrip on creation and sent to validation as the string "True"
        /// or "False".
        /// </summary>
        bool isPaperlessDelivery;
        /// <summary>
        /// Read from configuration only after a trip validates, and decides whether the location
        /// service gets started.
        /// </summary>
        bool isParagonEventCapturingAllowed;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // Must run before the content view is set, because Android rejects window features
                // that are requested after content is added.
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.EnterTripNumber);

                InitializeBurgerMenu(Resource.Id.hamburgerMenu, Resource.Id.menuView, Resource.Id.topView);
                // Impress mode adds two navigation entries, each mapping a menu item ID to the
                // string resource for its label.
                if (TripDeliveryController.IsImpress)//Impress Changes
                {
                    Dictionary<int, int> controlsToLoad = new Dictionary<int, int>();
                    controlsToLoad.Add(Resource.Id.menuS, Resource.String.ADR_Language);
                    controlsToLoad.Add(Resource.Id.menuF, Resource.String.Button_Menu);
                    LoadNavigationView(controlsToLoad);
                }
                isPaperlessDelivery = CommonBase.isRspTrip;
                etTripNo = FindViewById<EditText>(Resource.Id.txtTripNumber);
                // Any edit, including text set in code, hides and clears the error label and
                // restores the normal underline.
                etTripNo.TextChanged += delegate
                {
                    FindViewById<TextView>(Resource.Id.lblErrorMsg).Visibility = ViewStates.Invisible;
                    FindViewById<TextView>(Resource.Id.lblErrorMsg).Text = string.Empty;
                    FindViewById<EditText>(Resource.Id.txtTripNumber).SetBackgroundResource(Resource.Drawable.bottomlineborder);
                };
                var scanBarcodeButton = FindViewById<ImageButton>(Resource.Id.scanBarcodeButton);
                // Invisible rather than Gone, so the button keeps its place in the layout when the
                // scanner has no on-screen UI.
                scanBarcodeButton.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                scanBarcodeButton.Click += delegate {
                    Scan();
                };

                Button btnContinue = FindViewById<Button>(Resource.Id.btnContinue);
                btnContinue.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnContinue.Click += new EventHandler(BtnContinue_Click);
            }
            catch (System.Exception e)
            {
                NGLog.Logger(nameof(OnCreate)).Error(e, "Exception");
            }
        }

        protected override async Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
          // The ADR-language item is handled here, and other items go to the base handler.
          // SelectADRLanugaes is async void, so true is returned without waiting for it.
          if (itemID == Resource.Id.menuS) //ADR language
          {
            SelectADRLanugaes();
            return true;
          }
          else
          {
            return await base.HandleBurgerMenuItemSelection(itemID);
          }
        }

        #region ADR fetaures
        private async void SelectADRLanugaes()
        {
            try
            {
                var result = await GetController().ProcessUserEvent((int)TripDeliveryController.State.EnterTripNo, (int)TripDeliveryController.EventDescription.SelectADRLanugaes);
                // The controller's Data becomes the result code this activity finishes with. If an
                // exception occurs, it is only logged and the activity stays open.
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
            catch(Exception e)
            {
                NGLog.Logger((nameof(SelectADRLanugaes))).Error(e, "Exception");
            }
     
        }
        #endregion
        /// <summary>
        /// Ons the back pressed.
        /// </summary>
		[RegisterAttribute("onBackPressed", "()V", "GetOnBackPressedHandler")]
        public override void OnBackPressed()
        {
            try
            {
                // Sets the shared flag and then ends the activity with the Cancel code;
                // SelectDate's back handler only finishes.
                CommonBase.IsReturnFromMainMenu = true;
                Finish(ProcessFlowConstants.actionResultCode.Cancel);
            }
            catch (System.Exception e)
            {
                NGLog.Logger(nameof(OnBackPressed)).Error(e, "Exception");
            }
        }

        #region Control Events

        async void BtnContinue_Click(object sender, EventArgs ea)
        {
            Android.App.ProgressDialog progressDialog = null;
            // The dialog is passed by ref so the created instance is kept here, and every branch
            // below hides it itself.
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.ProgressBarMessage));

            Dictionary<string, string> data = new Dictionary<string, string>();
            if (TripDeliveryController.IsImpress)//Impress Changes
            {
                // Impress mode writes the zero-padded number back into the field, e.g. "12345"
                // becomes "0000012345". Ten or more characters stay unchanged because PadLeft
                // never truncates. Writing the field also fires TextChanged, which clears any
                // error.
                etTripNo.Text = etTripNo.Text.PadLeft(10,'0');
            }
            data.Add("TripNumber", etTripNo.Text);
            data.Add("IsPaperLessDelivery", Convert.ToString(isPaperlessDelivery));
            // This readiness check sends no data; the dictionary built above is used only for
            // ValidateTrip. A noErr result with a false or null Data still counts as not ready.
            var result = await GetController().ProcessUserEvent((int)TripDeliveryController.State.EnterTripNo, (int)TripDeliveryController.EventDescription.ContinueToNext);
            if (result.Result == LNGControllerResult.ResultCode.noErr)//Ready to continue
            {
                if (Convert.ToBoolean(result.Data))
                {
                    var controllerResult = await GetController().ProcessUserEvent((int)TripDeliveryController.State.EnterTripNo, (int)TripDeliveryController.EventDescription.ValidateTrip, data);
                    if (controllerResult.Result == LNGControllerResult.ResultCode.userInputErr)
                    {
                        HideProgressBar(progressDialog);
                        CommonBase.playRumble(CommonBase.Sound.Error);
                        ShowErrorMessage(Convert.ToString(controllerResult.Data));
                    }
                    else if (controllerResult.Result == LNGControllerResult.ResultCode.path) // ADR validation
                    {
                        HideProgressBar(progressDialog);
                        LNGControllerResult res = await GetController().ProcessUserEvent((int)TripDeliveryController.State.EnterTripNo, (int)TripDeliveryController.EventDescription.ADRCheckForUnPrintedReport);
                        if (res.Result == LNGControllerResult.ResultCode.ShowMessage)
                        {
                            ShowPopupYesNo(res.Data as string, async (s, e) =>
                            {
                                await PrintADRReport();
                            }, (s, e) =>
                            {
                                HideProgressBar(progressDialog);
                                Finish((ProcessFlowConstants.actionResultCode)controllerResult.Data);
                            });
                        }
                        else
                        {
                            HideProgressBar(progressDialog);
                            Finish((ProcessFlowConstants.actionResultCode)controllerResult.Data);
                        }
                    }
                    else if (controllerResult.Result == LNGControllerResult.ResultCode.done)//ValidateTripNo
                    {
                        HideProgressBar(progressDialog);
                        // The key resolves to "Common\ParagonEventCapturing" and defaults to false
                        // when missing. The service is started only if tracking is not already
                        // running.
                        isParagonEventCapturingAllowed = ConfigurationManager.Instance.GetKeyAsBoolOrDefault(string.Format("{0}\\{1}", "Common", "ParagonEventCapturing"), false);
                        if(isParagonEventCapturingAllowed && !LNGLocationService.isLocationTrackingStarted )
                        {
                            StartService(new Intent(ApplicationContext, typeof(LNGLocationService)));
                        }            
                        Finish((ProcessFlowConstants.actionResultCode)controllerResult.Data);
                    }
                    else
                    {
                        // Any other result code is treated like an input error, with Data used as
                        // the message.
                        HideProgressBar(progressDialog);
                        CommonBase.playRumble(CommonBase.Sound.Error);
                        ShowErrorMessage(Convert.ToString(controllerResult.Data));
                    }


                }
                else
                {
                    // Both not-ready cases, a false Data or a result other than noErr, show the
                    // same not-ready message.
                    HideProgressBar(progressDialog);
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    ShowErrorMessage(Resources.GetString(Resource.String.InternalTripNotReady));
                }
            }
            else
            {
                HideProgressBar(progressDialog);
                CommonBase.playRumble(CommonBase.Sound.Error);
                ShowErrorMessage(Resources.GetString(Resource.String.InternalTripNotReady));
            }
        }

        #endregion

        /// <summary>
        /// Turns on hardware barcode scanning for this screen, so scans reach ProcessBarcode.
        /// </summary>
        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // Scan results are handled on the UI thread because they write to views.
                // BtnContinue_Click is async void, so scanning resumes as soon as validation
                // reaches its first await, not after validation ends.
                RunOnUiThread(() =>
                {
                    ProcessScan(barcode);
                    ContinueWithBarcodeScanning();
                });

            }
            catch (Exception e)
            {
                NGLog.Logger(nameof(ProcessBarcode)).Error(e, "Exception");
            }
        }

        private void ProcessScan(LNGBarcode barcode)
        {
            etTripNo.Text = barcode.Content;
            // Null sender and args are acceptable because the click handler reads neither.
            BtnContinue_Click(null, null);
        }

        private void ShowErrorMessage(string message)
        {
            // The text must be cleared first, because that fires TextChanged, which hides the
            // label. If the message were set before this, it would be wiped.
            etTripNo.Text = string.Empty;
            TextView error = FindViewById<TextView>(Resource.Id.lblErrorMsg);
            error.Visibility = ViewStates.Visible;
            error.SetText(message, TextView.BufferType.Normal);
            FindViewById<EditText>(Resource.Id.txtTripNumber).SetBackgroundResource(Resource.Drawable.bottomlineborder_red);
        }

        /// <summary>
        /// Prints the ADR report for the current field text, which is already padded in Impress
        /// mode. A user-input error plays the error sound and shows an OK popup. A fail result
        /// offers Yes to retry, which recurses with a fresh progress dialog, or No to finish
        /// without a result code.
        /// </summary>
        private async Task PrintADRReport()
        {
            Android.App.ProgressDialog progressDialog = null;
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.ProgressBarMessage));

            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("TripNumber", etTripNo.Text);
            var result = await GetController().ProcessUserEvent((int)TripDeliveryController.State.EnterTripNo, (int)TripDeliveryController.EventDescription.PrintADRReport,data);
            if (result.Result == LNGControllerResult.ResultCode.userInputErr) //Error in creating Printing Report
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                ShowPopupOk(result.Data as string, (ev, s) =>
                {
                    HideProgressBar(progressDialog);
                });
            }
            else if (result.Result == LNGControllerResult.ResultCode.fail)
            {
                ShowPopupYesNo(result.Data as string, async (r, s) =>
                {
                    await PrintADRReport();
                }, (s, e) =>
                {
                    HideProgressBar(progressDialog);
                    Finish();
                });
            }
            // Runs for every outcome, including straight after a popup is shown, so the progress
            // dialog is dismissed without waiting for the popup's buttons.
            HideProgressBar(progressDialog);
        }
    }
}
