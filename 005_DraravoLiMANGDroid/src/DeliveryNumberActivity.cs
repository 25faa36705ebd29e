/*
 * An activity that captures a delivery number in the street filling flow, either typed and
 * confirmed with Continue or scanned. Both paths go through OnContinueClick, which asks the
 * controller to validate the number. An error shows a popup, a "DeliveryExists" confirmation asks
 * yes or no, and any other result saves at once. Saving sends IsScanned and DeliveryNumber to the
 * controller, and ProcessResult either shows an invalid-number message or finishes the activity
 * with the result code the controller returns. Pressing back always finishes with CANCELED.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "DeliveryNumberActivity", MainLauncher = false, Icon = "@drawable/icon",
              ScreenOrientation = ScreenOrientation.Portrait)]
    public class DeliveryNumberActivity : LNGActivity
    {
        EditText etDeliveryNumber;

        /// <summary>
        /// RequestWindowFeature has to be called before any content is set, so it comes before
        /// base.OnCreate and SetContentView.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            //initializing the screen
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(bundle);
            try
            {
                SetContentView(Resource.Layout.StreetFilling_DeliveryNumber);
                // Called before etDeliveryNumber is assigned, which is why SetInputPanelType looks
                // the view up itself.
                SetInputPanelType(true);

                //standard burger menu...
                InitializeBurgerMenu(Resource.Id.toolbar, Resource.Id.streetfilling_deliverynumber_drawer_layout, Resource.Id.nav_view);

                FindViewById<TextView>(Resource.Id.logoScanBarcode).Visibility = Android.Views.ViewStates.Invisible;

                //apply header
                TextView lblActivityTitle = FindViewById<TextView>(Resource.Id.textView_pageIdentifier_stp);
                lblActivityTitle.SetText(Resource.String.LabelDeliveryNumberInput);

                etDeliveryNumber = FindViewById<EditText>(Resource.Id.textbox_delivery_number);
                etDeliveryNumber.TextChanged += DeliveryNumber_TextChanged;

                //continue button
                Button btnContinue = FindViewById<Button>(Resource.Id.button_continue_stp);
                btnContinue.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnContinue.Click += async (s, e) =>
                {
                    // Typed text is upper-cased with invariant rules before validation, with false
                    // marking it as typed.
                    await OnContinueClick(false, etDeliveryNumber.Text.ToUpperInvariant());
                };

                View btnScan = FindViewById<ImageButton>(Resource.Id.deliverynumber_imgBtn_scanner);
                btnScan.Visibility = IsUIBarcodeScanner ? ViewStates.Visible : ViewStates.Invisible;
                btnScan.Click += (s, e) =>
                {
                    Scan();
                };

            }
            catch (Exception ex)
            {
                // If setup fails, the user sees the exception type and message, and pressing OK
                // finishes the activity as CANCELED.
                ShowPopupOk("Exception '" + ex.GetType().ToString() + "' while initializing delivery number activity - " + ex.Message, (s, e) =>
                {
                    Finish(ProcessFlowConstants.actionResultCode.CANCELED);
                });

                NGLog.Logger().Error(ex, "Exception while initializing street filling delivery number capture activity");

            }
        }


        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            // RunOnUiThread takes a plain action, so this async lambda is fire-and-forget;
            // OnContinueClick catches its own exceptions.
            RunOnUiThread(async () =>
            {
                // Setting Text raises DeliveryNumber_TextChanged, which upper-cases the field, but
                // the raw barcode.Content is what gets validated and saved.
                etDeliveryNumber.Text = barcode.Content;
                await OnContinueClick(true, barcode.Content);
            });
        }

        private async Task OnContinueClick(bool isScanned, string barcode)
        {
            try
            {
                NGLog.Logger().Information($"NAVIGATION FORWARD -> DeliveryNumber = [{barcode}] and IsScanned = [{isScanned}]");

                // Validation is synchronous; only the save step awaits the controller.
                LNGControllerResult validationResult = GetController().ValidateUserInput((int)LNGController.UserEvents.ClickedContinue, barcode);
                if (validationResult.Result == LNGControllerResult.ResultCode.ERROR)
                {
                    ShowPopupOk(validationResult.Data as string, null);
                }
                else if (validationResult.Result == LNGControllerResult.ResultCode.CONFIRM && validationResult.Owner == "DeliveryExists")
                {
                    AlertDialog alert = null;
                    alert = ShowPopupYesNo(validationResult.Data as string,
                        async (s, ev) =>
                        {
                            try
                            {
                                await ProcessSaveDeliveryNumber(isScanned, barcode);
                                // The dialog is dismissed, and barcodes deregistered, only after
                                // the save succeeds; if it throws, the dialog stays open and only
                                // the error sound is played.
                                alert.Dismiss();
                                DeregisterForBarcodes();
                            }
                            catch (Exception exSave)
                            {
                                CommonBase.playRumble(CommonBase.Sound.ERROR);

                                NGLog.Logger().Error(exSave, "Exception");
                            }
                        },
                        (s, ev) =>
                        {
                            alert.Dismiss();
                        }
                    );
                }
                else
                {
                    await ProcessSaveDeliveryNumber(isScanned, barcode);
                }

            }
            catch (Exception ex)
            {
                CommonBase.playRumble(CommonBase.Sound.ERROR);

                NGLog.Logger().Error(ex, "Exception");

            }
        }

        private async Task ProcessSaveDeliveryNumber(bool isScanned, string barcode)
        {
            Dictionary<string, object> td = new Dictionary<string, object>
            {
                { "IsScanned", isScanned },
                { "DeliveryNumber", barcode }
            };

            // Sends the MaintenanceCtrl anchor with event 0 and the two-entry dictionary; the
            // controller's answer decides what happens next.
            LNGControllerResult response = await GetController().ProcessUserEvent((int)StreetFillingController.Anchor.MaintenanceCtrl, 0, td);
            ProcessResult(response);
        }

        private void ProcessResult(LNGControllerResult response)
        {
            try
            {
                if (response.Result == LNGControllerResult.ResultCode.FinishWithResult)
                {
                    // A FinishWithResult from any other owner is ignored and the activity stays
                    // open.
                    if (response.Owner == StreetFillingController.UserEvents.EnteredInvalidDeliveryNumber.ToString())
                    {
                        ShowPopupOk(response.Data as string, null);
                    }
                }
                else if (response.Result == LNGControllerResult.ResultCode.EXIT)
                {
                    // Data must hold an actionResultCode; if it holds anything else, the cast
                    // throws and the error is only logged.
                    Finish((ProcessFlowConstants.actionResultCode)response.Data);
                }
            }
            catch (Exception ex)
            {

                NGLog.Logger().Error(ex, "Exception");

            }
        }

        private void DeliveryNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Setting Text inside this handler raises the event again, but the second time the
            // text has no lowercase letters, so it stops there.
            if (!string.IsNullOrWhiteSpace(etDeliveryNumber.Text) && etDeliveryNumber.Text.Any(char.IsLower))
            {
                etDeliveryNumber.Text = etDeliveryNumber.Text.ToUpper();
            }
            // Replacing the text moves the cursor back to the start, so it is put at the end again
            // on every change.
            etDeliveryNumber.SetSelection(etDeliveryNumber.Text.Length);
        }

        public override void OnBackPressed()
        {
            Finish(ProcessFlowConstants.actionResultCode.CANCELED);
        }

        /// <summary>
        /// Any menuItems passed in are ignored; the base always receives null.
        /// </summary>
        protected override void InitializeBurgerMenu(int toolbarResourceID, int drawerResourceID, int navigationResourceID, System.Collections.Generic.Dictionary<int, int> menuItems = null)
        {
            base.InitializeBurgerMenu(toolbarResourceID, drawerResourceID, navigationResourceID, null);

            // History is removed from the menu when the configured backend is LiMA.
            if (ConfigurationController.ConfiguredBackendType.IsLiMA)
            {
                // remove LOGS under Draravo GOA
                navigationView.Menu.RemoveItem(Resource.Id.nav_history);
            }
        }

        /// <summary>
        /// Only About is handled here; returning false leaves every other item unhandled.
        /// </summary>
        protected override async Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            if (itemID == Resource.Id.nav_about)
            {
                ShowAboutBox();
                return true;
            }
            return false;
        }


        void SetInputPanelType(bool isNumericOnly)
        {
            EditText etDeliveryNumber = FindViewById<EditText>(Resource.Id.textbox_delivery_number);

            // The numeric type limits what the keyboard offers; a scan sets Text directly and is
            // not limited by it.
            if (isNumericOnly)
                etDeliveryNumber.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;

            else
                etDeliveryNumber.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
        }

        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }
    }
}
