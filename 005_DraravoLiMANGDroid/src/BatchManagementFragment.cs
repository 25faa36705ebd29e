/*
 * Shows a dialog that collects one batch number for a material, either typed or filled in from a
 * barcode scan, and passes it to the host activity. NewInstance copies bundle values into static
 * fields, and later handlers read those fields. OnAttach casts the host activity to
 * IBatchManagementService, and OnCreateView and the submit handlers call through that reference.
 * Android attaches the fragment before it creates the view, so the reference is set by the time
 * OnCreateView needs it. On submit, direct deliveries go through their own save path. Other
 * deliveries validate the entry with the host and, on success, dismiss the dialog and hand the
 * batch to ProcessICCBatchDataToDelivery.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.DirectDelivery;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.CommonBase;

namespace Draravo.LiMA_NG.Droid
{
    public class BatchManagementFragment : LNGFragment
    {
        private Context contx;
        /// <summary>
        /// Set in OnCreate from configuration and read in OnCreateView to choose a numeric or a
        /// text keypad for the batch field.
        /// </summary>
        private bool toggleKeypad = false;
        private EditText batchNoEntry;
        private Button btnSubmit;
        private TextView batchNoErrTxt;
        /// <summary>
        /// These static fields are written by NewInstance and shared by every instance, so the most
        /// recent NewInstance call decides what any open instance reads.
        /// </summary>
        private static String materialNumber = string.Empty;
        private static String barcodeEntry;
        private static int isDeliveryBarcodeScaned = 0;
        private static string parentDeliveryName;
        private static string deliveryNumberOfMaterial;
        private bool isVendorBatch;
        /// <summary>
        /// The host activity seen through the service interface. It is null until OnAttach runs,
        /// and it stays null if the cast there throws.
        /// </summary>
        private IBatchManagementService callingActivity;

        /// <summary>
        /// If the bundle is null, the first GetString throws, the exception is logged, and null is
        /// returned, so callers must handle a null fragment.
        /// </summary>
        public static BatchManagementFragment NewInstance(Bundle bundle, bool returItem, Activity context)
        {
            BatchManagementFragment batchFragment = null;
            try
            {
                materialNumber = bundle.GetString("MaterialNumber");
                barcodeEntry = bundle.GetString("barcodeEntry");
                parentDeliveryName = bundle.GetString("parentDelivery");
                // Bundle.GetInt returns 0 when the key is absent, which leaves the scan flag at 0.
                isDeliveryBarcodeScaned = bundle.GetInt("isBarcodeScaned");
                deliveryNumberOfMaterial = bundle.GetString("deliveryNumberForBatch");

                batchFragment = new BatchManagementFragment();
                batchFragment.Arguments = bundle;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return batchFragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                this.SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.AppTheme);
                // True only when the BatchIsNumeric entry of the DeliverCylinder section matches
                // "Yes".
                toggleKeypad = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "BatchIsNumeric", "Yes");

                var dialog = this.Dialog;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;

            try
            {
                view = inflater.Inflate(Resource.Layout.BatchManagementLayout, container, false);
                btnSubmit = view.FindViewById<Button>(Resource.Id.batchManagementSubmit);
                var btnBatchClose = view.FindViewById<ImageButton>(Resource.Id.btnCloseBatchView);
                var tvDeviceName = view.FindViewById<TextView>(Resource.Id.tvBatchEnterLabel);
                batchNoEntry = view.FindViewById<EditText>(Resource.Id.etBatchNumberEnter);
                batchNoErrTxt = view.FindViewById<TextView>(Resource.Id.tvBatchNumberError);

                var btnScanBatch = view.FindViewById<ImageButton>(Resource.Id.btnBatchScan);
                btnScanBatch.Click += delegate {
                    Scan();
                };


                //validating the vendor batch management data.
                isVendorBatch = this.callingActivity.ValidateVendorBatchManagement(materialNumber);

                tvDeviceName.SetText((isVendorBatch) ? Resource.String.VENDOR_BATCH : Resource.String.BATCH);
                // TextFlagNoSuggestions keeps the keyboard from offering corrections to batch
                // codes, and ClassNumber limits the keypad to digits.
                if (toggleKeypad)
                    batchNoEntry.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
                else
                    batchNoEntry.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;

                if (contx != null)
                {
                    Dialog dialog = new Dialog(contx);
                }

                btnSubmit.Click += delegate
                {
                    ProcessSaveBatchData();
                };
                btnBatchClose.Click += delegate
                {
                    CloseBatchFragment();
                };
                // From here on, scans arrive in ProcessBarcode until one of the close or submit
                // paths calls DeregisterForBarcodes.
                RegisterForBarcodes();


            }
            catch (Exception ex)
            {
                // A failure part-way through is only logged, so the returned view may be partly
                // wired, or null if inflation failed.
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();
                btnSubmit.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                if (this.Dialog != null)
                {
                    // The dialog spans the full screen width and is 500 px shorter than the
                    // screen; for example, a 1920 px tall display gives a 1420 px dialog.
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels - 500);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void OnAttach(Context context)
        {
            try
            {
                base.OnAttach(context);
                contx = context;
                this.callingActivity = (IBatchManagementService)Activity;

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected override Boolean BarcodeScannerEnabled()
        {
            return true;
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // Scan callbacks may arrive off the UI thread, and widgets can only be changed on
                // the UI thread.
                Activity.RunOnUiThread(() =>
                {
                    batchNoEntry.Text = barcode.Content;

                    // A scan only fills the field. Nothing is submitted until the user presses the
                    // submit button.
                    ContinueWithBarcodeScanning();
                });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Deregisters first so that later scans stop reaching this dialog. A direct-delivery host
        /// then re-registers itself for barcodes, and any other host is told through
        /// CloseICCBatchFragment.
        /// </summary>
        private void CloseBatchFragment()
        {
            DeregisterForBarcodes();
            if (parentDeliveryName == DeliveryName.DirectDelivery.ToString())
            {
                ((DirectDeliveryMainActivity)Activity).RegisterForBarcodes();
            }
            else
            {
                this.callingActivity.CloseICCBatchFragment();
            }
            Dismiss();
        }


        /// <summary>
        /// Direct-delivery save path: it shows the invalid-batch error when the count flag is set,
        /// and proceeds to hand over the data when the status reads "Valid".
        /// </summary>
        private void SaveBatchNumberForDirectDelivery()
        {
            try
            {
                if (parentDeliveryName == DeliveryName.DirectDelivery.ToString())
                {
                    string batchValidStatus = string.Empty;
                    var IsBatchCountLessThanMaterialQuantity = false;
                    if (IsBatchCountLessThanMaterialQuantity)
                    {
                        batchNoEntry.SetBackgroundResource(Resource.Drawable.quantityEntryselected);
                        batchNoErrTxt.SetText(Resource.String.EnterValidBatch, TextView.BufferType.Normal);
                        batchNoErrTxt.Visibility = ViewStates.Visible;
                    }
                    else if (batchValidStatus.Equals("Valid", StringComparison.CurrentCultureIgnoreCase) && !IsBatchCountLessThanMaterialQuantity)
                    {
                        batchNoErrTxt.Visibility = ViewStates.Invisible;
                        ProcessBatchManagementDataToDelivery();


                        DeregisterForBarcodes();
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception, scanning resumes, an error beep plays, and the exception
                // message appears under the highlighted field.
                ContinueWithBarcodeScanning();
                playRumble(Sound.ErrorBeep);
                batchNoEntry.SetBackgroundResource(Resource.Drawable.quantityEntryselected);
                batchNoErrTxt.SetText(ex.Message, TextView.BufferType.Normal);
                batchNoErrTxt.Visibility = ViewStates.Visible;
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Other deliveries are validated with quantity "1", because this dialog holds a single
        /// batch.
        /// </summary>
        private void ProcessSaveBatchData()
        {
            if (parentDeliveryName == DeliveryName.DirectDelivery.ToString())
            {
                SaveBatchNumberForDirectDelivery();
            }
            else
            {
                var batchResult = callingActivity.ValidateBatchInputData(batchNoEntry.Text.Trim(), "1");
                // Success hides the error, hands the data over and stops scanning. Success and any
                // other result code then reach ContinueWithBarcodeScanning, while NotValid returns
                // before it.
                if (batchResult.Result == LNGControllerResult.ResultCode.Success)
                {
                    batchNoErrTxt.Visibility = ViewStates.Invisible;
                    ProcessBatchManagementDataToDelivery();


                    DeregisterForBarcodes();
                }
                else if (batchResult.Result == LNGControllerResult.ResultCode.NotValid)
                {
                    batchNoEntry.SetBackgroundResource(Resource.Drawable.quantityEntryselected);
                    // For NotValid, Data carries the message text; the as-cast yields null if it
                    // is not a string.
                    batchNoErrTxt.Text = batchResult.Data as string;
                    batchNoErrTxt.Visibility = ViewStates.Visible;
                    return;
                }
                ContinueWithBarcodeScanning();
            }
        }

        /// <summary>
        /// Dismisses first, then passes the material number, the trimmed barcode entry, the scan
        /// flag and the batch text trimmed and upper-cased, so " ab12 " is sent as "AB12". Trimming
        /// barcodeEntry requires the bundle to have held that key.
        /// </summary>
        private void ProcessBatchManagementDataToDelivery()
        {
            Dismiss();
            this.callingActivity.ProcessICCBatchDataToDelivery(materialNumber, barcodeEntry.Trim(), isDeliveryBarcodeScaned, batchNoEntry.Text.ToUpper().Trim());
        }


    }

}
