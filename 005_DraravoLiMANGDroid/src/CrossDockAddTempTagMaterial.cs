/*
 * Prompts for one material number, typed or scanned, checks it with
 * CrossDockController.ValidateICCMaterial, and closes with a TempTagMaterialResultSet. Typing
 * clears any error shown. A scan writes the barcode content into the field on the UI thread, runs
 * the same submit path as the button, and then resumes scanning. The close button finishes with
 * null, and submit only finishes when the first element of the controller's result is a usable
 * description.
 */
using System;
using System.Diagnostics;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using static Draravo.LiMA_NG.Common.CommonBase;

namespace Draravo.LiMA_NG.Droid
{
    public class CrossDockAddTempTagMaterial : LNGFragment
    {
        /// <summary>
        /// Material holds the untrimmed field text, even though validation ran on the trimmed text.
        /// </summary>
        public struct TempTagMaterialResultSet
        {
            public string Material { get; set; }
            public string MaterialDescription { get; set; }
        }

        private Button btnSubmit;
        private ImageButton btnClose;
        private ImageButton btnScan;
        private EditText txtMaterialNumber;
        private TextView errorMaterialNumber;

        public static CrossDockAddTempTagMaterial NewInstance()
        {
            return new CrossDockAddTempTagMaterial();
        }

        /// <summary>
        /// All view lookups and handler wiring share one try. If inflation fails, null is returned;
        /// if a later lookup fails, the handlers after it are never attached.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
               Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                view = inflater.Inflate(Resource.Layout.AddTempTagMaterialFragment, container, false);
                txtMaterialNumber = view.FindViewById<EditText>(Resource.Id.txtMaterialNumber);
                txtMaterialNumber.TextChanged += MaterialNumberTextChanged;
                errorMaterialNumber = view.FindViewById<TextView>(Resource.Id.errorMaterialNumber);
                btnScan = view.FindViewById<ImageButton>(Resource.Id.btnScan);
                btnClose = view.FindViewById<ImageButton>(Resource.Id.btnClose); //same as cancel
                btnSubmit = view.FindViewById<Button>(Resource.Id.btnSubmit);//same as save
                
                // Invisible, unlike Gone, keeps the button's space in the layout, so the row keeps
                // its width when the scanner has no on-screen UI.
                btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                btnScan.Click += (sender, eventArgs) => { this.Scan(); };
                btnClose.Click += (sender, eventArgs) => { this.Finish(null); };
                btnSubmit.Click += BtnSubmit_Click;
                
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            
            return view;
        }

        /// <summary>
        /// Returns true unconditionally; this fragment accepts scans in every state.
        /// </summary>
        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // Views may only be touched on the UI thread. Setting Text raises TextChanged,
                // which clears any earlier error before the submit below validates the scanned
                // value.
                Activity.RunOnUiThread(() =>
                {
                    this.txtMaterialNumber.Text = barcode.Content;
                    this.BtnSubmit_Click(null, null);
                    // Scanning resumes even when the submit path has already finished the fragment
                    // or shown an error.
                    this.ContinueWithBarcodeScanning();
                });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Any edit resets the error label and puts the field back to its normal outline, undoing
        /// what a failed submit set.
        /// </summary>
        private void MaterialNumberTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            errorMaterialNumber.Text = string.Empty;
            errorMaterialNumber.Visibility = ViewStates.Invisible;
            txtMaterialNumber.SetBackgroundResource(Resource.Drawable.blackoutline);
        }

        private void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Blank or whitespace-only input shows the empty-material error and returns before
                // the controller is called.
                if (string.IsNullOrEmpty(txtMaterialNumber.Text) || string.IsNullOrWhiteSpace(txtMaterialNumber.Text))
                {
                    errorMaterialNumber.SetText(Resource.String.errorEmptyMaterial);
                    errorMaterialNumber.Visibility = ViewStates.Visible;
                    txtMaterialNumber.SetBackgroundResource(Resource.Drawable.borderoutline);

                    return;
                }

                CrossDockController controller = new CrossDockController();
                // The controller sees the trimmed text: " ABC " is checked as "ABC", but the
                // result still carries " ABC ".
                string[] barCodeDescription = controller.ValidateICCMaterial(txtMaterialNumber.Text.Trim());

                // A null result shows no error and keeps the fragment open.
                if (barCodeDescription != null)
                {
                    // A blank first element, or "UNKNOWN" in any letter case, is treated as
                    // invalid. An empty array makes the index throw, and the catch below shows
                    // that message.
                    if (string.IsNullOrWhiteSpace(barCodeDescription[0]) || barCodeDescription[0].Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase))
                    {
                        errorMaterialNumber.Visibility = ViewStates.Visible;
                        errorMaterialNumber.SetText(Resource.String.errorInvalidMaterial);
                        txtMaterialNumber.SetBackgroundResource(Resource.Drawable.borderoutline);
                    }
                    else if (barCodeDescription != null)
                    {
                        TempTagMaterialResultSet dataValue = new TempTagMaterialResultSet
                        { 
                            Material = this.txtMaterialNumber.Text,
                            MaterialDescription = barCodeDescription[0]
                        };
                        Finish(dataValue);
                    }
                }

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                CommonBase.playRumble(Sound.Error);
                errorMaterialNumber.Text = Convert.ToString(ex.Message);
                errorMaterialNumber.Visibility = ViewStates.Visible;
                txtMaterialNumber.SetBackgroundResource(Resource.Drawable.borderoutline);
            }
        }

    }
}
