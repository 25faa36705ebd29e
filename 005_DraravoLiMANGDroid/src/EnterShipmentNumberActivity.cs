/*
 * Takes a shipment number, typed or scanned, and passes it to the controller to check. OnCreate
 * gets interaction data from the controller, which supplies the shipment type and prefilled number
 * and quantity, then sets up the keyboard, the submit button and an optional scan button. A typed
 * submit and a scanned barcode build the same keys, differing in the IsScanned flag, and both feed
 * ProcessResult. A validation error highlights the named field or shows a toast and resumes
 * scanning, while a finish result closes the activity with the returned action code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using Draravo.LiMA_NG.Droid;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Business;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "EnterShipmentNumberActivity", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EnterShipmentNumberActivity : LNGActivity
    {

        // Layout View References
        private EditText etShipmentNumber;
        private EditText etShipmentQuantity;

        /// <summary>
        /// Taken from the interaction data in OnCreate and sent back unchanged with every submit
        /// and scan.
        /// </summary>
        private string shipmentType;

        /// <summary>
        /// Everything after the await runs only once the interaction data returns, so the views are
        /// bound and their handlers attached at that point.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(Intent.Extras);

                SetContentView(Resource.Layout.ShipmentControl);

                InitializeBurgerMenu(Resource.Id.imgbtnSwivel, Resource.Id.imgbtnHome, Resource.Id.imgbtnShipmentReturn);

                // Get our UI Controls from the loaded layout
                var controller = GetController();
                // The call's result is cast to Task<Dictionary<string, object>>, and the keys
                // shipmentType, etShipmentNumber and etShipmentQuantity are read by indexer. If a
                // key is missing, the exception is caught and logged, and the views after it are
                // not bound.
                Dictionary<string, string> args = new Dictionary<string, string>() { { "who", Convert.ToString(0) } };
                var result = await (Task<Dictionary<string, object>>)controller.GetInteractionData(args);

                shipmentType = result["shipmentType"] as string;

                etShipmentNumber = FindViewById<EditText>(Resource.Id.etShipmentNumber);
                etShipmentNumber.Text = result["etShipmentNumber"] as string;
                etShipmentNumber.TextChanged += ShipmentNumber_TextChanged;
                // Reads the DeliverCylinder\DeliveryNbrType setting, defaulting to "Num".
                // autoSubmit is true only for "Num" in any letter case: "num" gives true, "Alpha"
                // gives false.
                var autoSubmit = ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\", "DeliverCylinder", "DeliveryNbrType"), "Num").Equals("Num", StringComparison.OrdinalIgnoreCase);
                LNGUIManager.Instance.ShowSoftKeyboard(etShipmentNumber, autoSubmit);

                etShipmentQuantity = FindViewById<EditText>(Resource.Id.etShipmentQuantity);
                etShipmentQuantity.Text = result["etShipmentQuantity"] as string;
                // The quantity field is hidden whatever value was prefilled, but its text is still
                // sent on every submit and scan.
                ManageQuantityVisibility();

                var btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
                btnSubmit.Click += Submit_Click;
                btnSubmit.Typeface = Android.Graphics.Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");

                var barcodeScanButton = FindViewById<ImageButton>(Resource.Id.ibShipNbrBarcodeScanner);
                // Shown only when the scanner reports a UI; Invisible keeps the button's space in
                // the layout.
                barcodeScanButton.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                barcodeScanButton.Click += (s, e) =>
                {
                    LNGBarcodeScanner.Instance.Scan();
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        [Android.Runtime.Register("onBackPressed", "()V", "GetOnBackPressedHandler")]
        public override void OnBackPressed()
        {
            try
            {
                Finish(ProcessFlowConstants.actionResultCode.BACK, null);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// The second and third statements act on the same quantity view, once looked up as a
        /// TextView and once through the field.
        /// </summary>
        private void ManageQuantityVisibility()
        {
            FindViewById<TextView>(Resource.Id.txtEnterNumberView).Visibility = ViewStates.Invisible;
            FindViewById<TextView>(Resource.Id.etShipmentQuantity).Visibility = ViewStates.Invisible;
            etShipmentQuantity.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Clears the number error as soon as the text changes, including when a scan writes the
        /// number.
        /// </summary>
        void ShipmentNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            FindViewById<TextView>(Resource.Id.et_inputNumberErr).Visibility = ViewStates.Invisible;
            FindViewById<TextView>(Resource.Id.et_inputNumberErr).Text = string.Empty;
            FindViewById<EditText>(Resource.Id.etShipmentNumber).SetBackgroundResource(Resource.Drawable.CustomEditText);
        }

        void ShipmentQuantity_TextChanged(object sender, TextChangedEventArgs e)
        {
            FindViewById<TextView>(Resource.Id.et_inputQuantityErr).Visibility = ViewStates.Invisible;
            FindViewById<TextView>(Resource.Id.et_inputQuantityErr).Text = string.Empty;
            FindViewById<EditText>(Resource.Id.etShipmentQuantity).SetBackgroundResource(Resource.Drawable.CustomEditText);
        }

        /// <summary>
        /// The number is trimmed but the quantity is sent as held. IsScanned "F" marks a typed
        /// entry.
        /// </summary>
        async void Submit_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                {"inputShipmentNumber", etShipmentNumber.Text.Trim()},
                {"shipmentType", shipmentType},
                {"IsScanned", "F"},
                {"ShipmentQuantity", etShipmentQuantity.Text}
            };

            ProcessResult( await GetController().ProcessUserEvent(0, 0, dictionary));
        }

        private void ProcessResult(LNGControllerResult result)
        {
            // Only two outcomes are handled. After a validation error the scanner continues so the
            // next barcode can be read. Any other result leaves the screen unchanged.
            if (result.Result == LNGControllerResult.ResultCode.ResultValidationError)
            {
                ProcessUIValidation(result);

                LNGBarcodeScanner.Instance.Continue();
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                // Data must unbox to an action result code here. Barcode delivery is deregistered
                // after Finish is called.
                Finish((ProcessFlowConstants.actionResultCode)result.Data, null);

                DeregisterForBarcodes();
            }

        }

        private void ProcessUIValidation(LNGControllerResult result)
        {
            CommonBase.playRumble(CommonBase.Sound.Rumble);

            // The owner "Number" or "Quantity" selects a field and its error text. Any other owner
            // shows the message as a long toast. The rumble plays in every case.
            switch (result.Owner)
            {
                case "Number":
                    {
                        HighlightUiError(
                            result.Data as string,
                            Resource.Id.etShipmentNumber,
                            Resource.Id.et_inputNumberErr);
                    }
                    break;
                case "Quantity":
                    {
                        HighlightUiError(
                            result.Data as string,
                            Resource.Id.etShipmentQuantity,
                            Resource.Id.et_inputQuantityErr);
                    }
                    break;
                default:
                    Android.Widget.Toast.MakeText(this, result.Data as string, ToastLength.Long).Show();
                    break;
            }
            NGLog.Logger().Information("Validation of shipment failed!");
        }

        private void HighlightUiError(string message, int textView, int errorView)
        {
            var editor = FindViewById<EditText>(textView);

            // Uses the EditTextError drawable and moves focus to the field with the error.
            editor.SetBackgroundResource(Resource.Drawable.EditTextError);
            editor.RequestFocus();

            var error = FindViewById<TextView>(errorView);
            error.Visibility = ViewStates.Visible;
            error.Text = message;

        }
        #region LNGBarcodeScanner.IBarcodeSink Implementatoin
        /// <summary>
        /// Returning true opts this screen into barcode delivery through ProcessBarcode.
        /// </summary>
        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            // Runs on the UI thread because it writes to views. The field shows the raw content,
            // while the trimmed content is sent with IsScanned "T".
            RunOnUiThread(async () =>
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>()
            {
                {"inputShipmentNumber", barcode.Content.Trim()},
                {"shipmentType", shipmentType},
                {"IsScanned", "T"},
                {"ShipmentQuantity", etShipmentQuantity.Text}
            };
                etShipmentNumber.Text = barcode.Content;
                var result = await GetController().ProcessUserEvent(0, 0, dictionary);
                ProcessResult(result);
            });
        }
        #endregion
    }
}
