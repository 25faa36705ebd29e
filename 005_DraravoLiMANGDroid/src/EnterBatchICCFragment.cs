/*
 * Shows a popup that collects a batch number for the product of a SmartBarcode and returns it to
 * the owner. Create sets the barcode and owner, and OnCreateView needs both. The label depends on
 * whether the product is a vendor batch, and the keyboard type depends on the
 * DeliverCylinder/BatchIsNumeric setting. Submit reports code 1 as 0 with the entered text, and
 * close reports it as 1 with null, both through owner.ProcessFragmentResult; scans fill the entry
 * field.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Utilities;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using System;
using static Draravo.LiMA_NG.Common.NGLog;

namespace Draravo.LiMA_NG.Droid
{
    public class EnterBatchICCFragment : LNGFragment
    {
        private BatchManagementController batchManagementController;
        /// <summary>
        /// The bold font is loaded from the app assets each time an instance is constructed, and
        /// only the submit button uses it.
        /// </summary>
        Android.Graphics.Typeface customFontTypeMed = Android.Graphics.Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
        private string buildModel = string.Empty;
        private EditText batchNoEntry;
        private ImageButton btnScan;
        private Button submit;
        private TextView batchNoErrTxt, txtLabel;
        private static string barcodeEntry;
        public bool isBatchNoScaned;
        private SmartBarcode barcode;

        /// <summary>
        /// Use this method to build the fragment, because OnCreateView reads barcode.Product and
        /// the click handlers call owner.
        /// </summary>
        public static EnterBatchICCFragment Create(SmartBarcode b, IFragmentOwner o)
        {
            return new EnterBatchICCFragment() { barcode = b, owner = o };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Uses a frameless dialog style with the popup theme.
            SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.LNGPopupTheme);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            try
            {

                view = inflater.Inflate(Resource.Layout.LNGBatchLayout, container, false);
                submit = view.FindViewById<Button>(Resource.Id.submit);
                submit.Typeface = customFontTypeMed;
                txtLabel = view.FindViewById<TextView>(Resource.Id.textView1);
                batchNoEntry = view.FindViewById<EditText>(Resource.Id.batchNo);
                batchNoErrTxt = view.FindViewById<TextView>(Resource.Id.txtCheckForTargetGasErrMsg);
                btnScan = view.FindViewById<ImageButton>(Resource.Id.btnScan);
                batchManagementController = new BatchManagementController();

                ImageButton btnClose = view.FindViewById<ImageButton>(Resource.Id.btnClose);


                if (barcode.Product.IsVendorBatch)
                {
                    txtLabel.SetText(Resource.String.batch_number_vendor);
                }
                else
                {
                    txtLabel.SetText(Resource.String.batch_number);
                }
                btnScan.Click += delegate
                {
                    Scan();
                };

                // The field gets a numeric keyboard only when the setting equals "Yes"; otherwise
                // it is plain text. Suggestions are off in both cases.
                if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder",
                    "BatchIsNumeric", "Yes"))
                {
                    batchNoEntry.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.TextFlagNoSuggestions;
                }
                else
                {
                    batchNoEntry.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
                }
                // The second argument separates the outcomes: 0 means submit with the current
                // text, and 1 means close with null. The pack also carries this fragment.
                submit.Click += async delegate
                {
                    await owner.ProcessFragmentResult(0, 0, new LNGFragmentResultPack(this, batchNoEntry.Text));
                };
                btnClose.Click += async delegate
                {
                    await owner.ProcessFragmentResult(0, 1, new LNGFragmentResultPack(this, null));
                };
            }
            catch (Exception ex)
            {
                // Errors are logged and then rethrown, so creating the view fails instead of
                // returning null.
                Logger("OnCreateView")
                    .Error(ex, "Exception");
                throw ex;
            }
            return view;
        }


        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        /// <summary>
        /// A scan only replaces the batch text on the UI thread; the user still has to press
        /// submit.
        /// </summary>
        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            Activity.RunOnUiThread(() =>
            {
                batchNoEntry.Text = barcode.Content;
            });
        }
    }
}
