/*
 * Screen where the user types or scans a customer number and passes it to the controller. On
 * creation it loads any prefilled number, hooks up the scan and submit buttons, and clears the
 * error display on every edit. Typed input is validated before it is submitted, but a scanned
 * value is submitted directly. Both paths end in ProcessControllerResult, which finishes the
 * activity with the controller's result code and an AskQuantity flag, or hands the result to the
 * base class. Back asks for confirmation before sending Cancel.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "EnterCustomerNumber", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EnterCustomerNumber : LNGActivity
    {
        private TextView errMsgLocation;
        private EditText txtCustomerNumber;

        public override void OnBackPressed()
        {
            try
            {
                // Declared before it is assigned so the click handler's closure can dismiss the
                // dialog it belongs to.
                Android.App.AlertDialog dialog = null;
                dialog = ShowPopupYesNo(
                  Resource.String.Confirmation_Cancel_Audit,
                   new EventHandler(async (object sender, EventArgs eventArgs) =>
                   {
                       DismissDialog(dialog);

                       // The controller decides what happens after a cancel; its result is handled
                       // the same way as after a submit.
                       var result = await GetController().ProcessUserEvent((int)EventGroup.EnterCustomerNumber, (int)EventGroup.EnterCustomerNumberEvents.Cancel, null);
                       ProcessControllerResult(result);
                   })
              );
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.EnterCustomerNumber);

                InitializeBurgerMenu(Resource.Id.SideMenu, Resource.Id.DrawerLayout, Resource.Id.toolbar, null);

                errMsgLocation = FindViewById<TextView>(Resource.Id.errMsgLocation);
                txtCustomerNumber = FindViewById<EditText>(Resource.Id.txtCustomerNumber);

                // Any edit removes the red error styling and the message left by a failed submit.
                txtCustomerNumber.TextChanged += (s, ev) =>
                {
                    txtCustomerNumber.SetBackgroundResource(Resource.Drawable.EditText);
                    errMsgLocation.Visibility = ViewStates.Invisible;
                    errMsgLocation.Text = String.Empty;
                };

                // A missing "CustomerNumber" key throws, and the catch below only logs it; in that
                // case the scan and submit buttons are never wired.
                Dictionary<string, object> data = await (Task<Dictionary<string, object>>)GetController().GetInteractionData(null, (int)EventGroup.EnterCustomerNumber, 0);
                string customerNumber = data["CustomerNumber"] as string;

                txtCustomerNumber.Text = string.IsNullOrWhiteSpace(customerNumber) ? string.Empty : customerNumber;

                var btnScan = FindViewById<ImageButton>(Resource.Id.btnScan);
                btnScan.Enabled = true;
                btnScan.Click += (s, e) => { Scan(); };
                // The scan button is shown only when the scanner has its own UI; the click handler
                // stays attached either way.
                btnScan.Visibility = (LNGBarcodeScanner.Instance.HasUI) ? ViewStates.Visible : ViewStates.Invisible;

                Button btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
                btnSubmit.Click += OnSubmitClick;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // Posts the work to the UI thread because GetScannedData writes to views.
                RunOnUiThread(() => GetScannedData(barcode.Content));
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }


        async void OnSubmitClick(object sender, EventArgs e)
        {
            // A Failed result shows a fixed empty-input message. Results other than Failed or
            // Success do nothing.
            var val = GetController().ValidateUserInput((int)EventGroup.EnterCustomerNumber, txtCustomerNumber.Text);
            if (val.Result == LNGControllerResult.ResultCode.Failed)
            {
                errMsgLocation.Visibility = ViewStates.Visible;
                errMsgLocation.Text = Resources.GetString(Resource.String.Error_EMPTY_STRING);
                txtCustomerNumber.SetBackgroundResource(Resource.Drawable.LightPinkBackgroundWithBorder);
            }
            else if (val.Result == LNGControllerResult.ResultCode.Success)
            {
                var result = await GetController().ProcessUserEvent((int)EventGroup.EnterCustomerNumber, (int)EventGroup.EnterCustomerNumberEvents.Submit, new Dictionary<string, string>() { { "CustomerNumber", txtCustomerNumber.Text } });
                ProcessControllerResult(result);
            }

        }

        async void GetScannedData(string scannedRefNo)
        {
            try
            {
                // Setting Text fires TextChanged, which also resets the background. Scanned values
                // skip ValidateUserInput.
                txtCustomerNumber.Text = scannedRefNo;

                errMsgLocation.Text = String.Empty;
                errMsgLocation.Visibility = ViewStates.Invisible;

                var result = await GetController().ProcessUserEvent((int)EventGroup.EnterCustomerNumber, (int)EventGroup.EnterCustomerNumberEvents.Submit, new Dictionary<string, string>() { { "CustomerNumber", scannedRefNo } });
                ProcessControllerResult(result);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                CommonBase.playRumble(CommonBase.Sound.Error);
            }
            finally
            {
                // Runs whether the submit succeeds or throws, so scanning resumes after every
                // barcode.
                ContinueWithBarcodeScanning();
            }
        }

        private void ProcessControllerResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.FinishedWithData)
            {
                // Barcode delivery stops before the activity finishes, so no later scan reaches
                // this screen.
                DeregisterForBarcodes();
                Dictionary<string, object> data = result.Data as Dictionary<string, object>;
                LNGActivityResultBundle dataBundle = LNGActivityResultBundle.Create();
                // The result bundle holds strings, so the flag is normalised to a boolean and then
                // written as text, for example "True".
                dataBundle["AskQuantity"] = Convert.ToBoolean(data["AskQuantity"]).ToString();
                Finish((ProcessFlowConstants.actionResultCode)data["Data"], dataBundle);
            }
            else
                base.ProcessControllerResult(result);
        }
        protected override bool BarcodeScannerEnabled()
        {
            // Turns on barcode scanning for this screen; ProcessBarcode depends on it.
            return true;
        }

    }
}
