/*
 * Lets the user type or scan a vendor number for plant inventory and hands it to the
 * PlantInventory controller. OnCreate builds the screen, wires the OK and scan buttons, and
 * pre-fills the field from the controller's interaction data. Both the OK button and scanned
 * barcodes send the VendorNumber view's Submit event through controller.ProcessUserEvent.
 * ProcessResult then either marks the entry as invalid or finishes the activity with the action
 * code the controller returned. Editing the field clears the error marking again.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.HardwareAbstraction;
using Android.Text;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "PlantInventoryVendorNoActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PlantInventoryVendorNoActivity : LNGActivity
    {
        EditText txtVendorNo;
        TextView errMsgVendorNo;
        /// <summary>
        /// Set in OnCreate before any handler is attached. The OK click and the scan path both
        /// depend on it.
        /// </summary>
        private ILNGController controller;

        /// <summary>
        /// Runs as async void inside one try block. Any failure, including the awaited
        /// interaction-data call, is only logged, so the screen can be left partly set up with an
        /// empty field.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.PlantInventory_VendorNo);

                this.controller = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.PlantInventory);

                TextView lblVendorNo = FindViewById<TextView>(Resource.Id.lblVendorNo);
                View btnScan = FindViewById<ImageButton>(Resource.Id.btnScan); ;
                txtVendorNo = FindViewById<EditText>(Resource.Id.txtVendorNo);
                Button btnOK = FindViewById<Button>(Resource.Id.btnOK);
                errMsgVendorNo = FindViewById<TextView>(Resource.Id.errMsgVendorNo);

                InitializeBurgerMenu(Resource.Id.navigation_view, Resource.Id.drawer_layout, Resource.Id.toolbar);

                btnScan.Enabled = true;
                // The scan button is visible only when the scanner reports a UI of its own.
                // Invisible still reserves its layout space, and the button stays enabled either
                // way.
                btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                btnScan.Click += (s, e) =>
                {
                    Scan();
                };
                txtVendorNo.TextChanged += TxtVendorNo_TextChanged;
                txtVendorNo.CustomSelectionActionModeCallback = new TextEditorCallBack();

                // Exceptions from the controller or from ProcessResult are logged, shown as a long
                // toast and signalled with the error sound. The activity stays open.
                btnOK.Click += async (a, b) =>
                {
                    try
                    {
                        // The same text is both submitted and handed to ProcessResult, which
                        // writes it back to the field on success.
                        ProcessResult(await controller.ProcessUserEvent((int)PlantInventoryController.Views.VendorNumber, (int)PlantInventoryController.UserEvents.Submit, txtVendorNo.Text), txtVendorNo.Text);
                    }
                    catch (Exception e)
                    {
                        NGLog.Logger().Error(e, "Exception");
                        Toast.MakeText(this, e.Message, ToastLength.Long).Show();
                        CommonBase.playRumble(CommonBase.Sound.ERROR);
                    }
                };
                // Runs after all handlers are attached. If the dictionary has no "VendorNumber"
                // key, the indexer throws KeyNotFoundException, which the outer catch logs. A null
                // value becomes an empty string through Convert.ToString.
                Dictionary<string, object> interactData = await controller.GetInteractionData(null, (int)PlantInventoryController.Views.VendorNumber);
                txtVendorNo.Text = Convert.ToString(interactData["VendorNumber"]);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Only non-empty text resets the colour and hides the error. Clearing the field leaves any
        /// current error on screen.
        /// </summary>
        private void TxtVendorNo_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtVendorNo.Text))
            {
                txtVendorNo.SetBackgroundResource(Resource.Color.SecurityMatID);
                errMsgVendorNo.Visibility = ViewStates.Invisible;
                errMsgVendorNo.Text = string.Empty;
            }
        }

        /// <summary>
        /// Handles only two result codes; any other code leaves the screen unchanged. For an
        /// invalid number, result.Data is shown as the message. For FinishWithResult, it is cast to
        /// an action code, and a mismatched type throws into the caller's catch.
        /// </summary>
        private void ProcessResult(LNGControllerResult result, string vendorNumber)
        {
            if (result.Result == LNGControllerResult.ResultCode.ERR_INVALID_VENDOR_NUMBER)
            {
                errMsgVendorNo.Visibility = ViewStates.Visible;
                errMsgVendorNo.Text = Convert.ToString(result.Data);
                txtVendorNo.SetBackgroundResource(Resource.Color.SecurityMatIssueID);
                txtVendorNo.Focusable = true;
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                // On the scan path, this puts the scanned content into the field before finishing.
                txtVendorNo.Text = vendorNumber;
                errMsgVendorNo.Visibility = ViewStates.Invisible;
                errMsgVendorNo.Text = string.Empty;
                txtVendorNo.SetBackgroundResource(Resource.Color.SecurityMatID);
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                Finish(ProcessFlowConstants.actionResultCode.Back);
            }
            catch (Exception exc)
            {
                NGLog.Logger().Error(exc, "Exception");
            }
        }

        /// <summary>
        /// Moves processing onto the UI thread because ProcessResult and the toast touch views.
        /// </summary>
        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            this.RunOnUiThread(() => { processScannedData(barcode); });
        }

        private async void processScannedData(LNGBarcode barcode)
        {
            try
            {
                ProcessResult(await controller.ProcessUserEvent((int)PlantInventoryController.Views.VendorNumber, (int)PlantInventoryController.UserEvents.Submit, barcode.Content), barcode.Content);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
                CommonBase.playRumble(CommonBase.Sound.ERROR);
            }
            finally
            {
                // Scanning resumes whether the submit succeeded, failed or threw.
                ContinueWithBarcodeScanning();
            }
        }

        /// <summary>
        /// Opts this screen into barcode delivery, so ProcessBarcode is called for scans.
        /// </summary>
        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }
    }
}
