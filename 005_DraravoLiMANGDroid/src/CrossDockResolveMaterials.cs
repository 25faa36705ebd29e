/*
 * Dialog fragment that resolves a scanned barcode to a material, which the user picks from a
 * spinner, types or scans, and which is checked with CrossDockController.ValidateICCMaterial
 * before being handed to the parent activity. NewInstance stores the barcode and material list in
 * static fields, so all instances share them and the latest call wins. The hosting activity must
 * be a CrossDockProcessingActivity, cast once in OnCreate, and the context saved in OnAttach is
 * used for popups. Submitting by button or by scan closes the dialog and calls
 * ResolveBarcodeMaterial only when validation returns a known material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;

namespace Draravo.LiMA_NG.Droid
{
    public class CrossDockResolveMaterials : LNGFragment
    {
        /// <summary>
        /// Static, so it is set by NewInstance before the fragment exists and read later in
        /// OnCreateView and in the spinner handler.
        /// </summary>
        private static List<string> _materialsList = new List<string>();
        private static string _barcode;
        private CrossDockProcessingActivity parentActivity;
        Dialog dialog;
        Context contx;
        Button btnSubmit;
        ImageButton btnClose;
        ImageButton btnScan;
        TextView errorMaterial;
        EditText txtMaterial;
        Spinner ddlMaterial;
        Typeface customFontTypeMed = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");

        public CrossDockResolveMaterials()
        {
        }

        /// <summary>
        /// Must be called before the dialog is shown, since the view and the submit step rely on
        /// the list and barcode it stores.
        /// </summary>
        public static CrossDockResolveMaterials NewInstance(Bundle bundle, List<string> materials, string barcode)
        {
            _barcode = barcode;
            _materialsList = materials;
            return new CrossDockResolveMaterials { Arguments = bundle };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // The NoFrame style drops the dialog frame; the window size is set later in
                // OnStart.
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.AppTheme);
                // The cast throws if the host is any other activity type; the exception is logged
                // and parentActivity stays null.
                parentActivity = (CrossDockProcessingActivity)Activity;
                var t = this.Dialog;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex);
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = null;
            try
            {
                rootView = inflater.Inflate(Resource.Layout.dialogCrossDockResolveMaterial, container, false);
                errorMaterial = rootView.FindViewById<TextView>(Resource.Id.errorMaterial);
                txtMaterial = rootView.FindViewById<EditText>(Resource.Id.txtMaterial);
                ddlMaterial = rootView.FindViewById<Spinner>(Resource.Id.ddlMaterial);
                btnScan = rootView.FindViewById<ImageButton>(Resource.Id.btnScan);
                // Invisible rather than Gone keeps the scan button's space in the layout when the
                // scanner has no UI.
                btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;

                btnClose = rootView.FindViewById<ImageButton>(Resource.Id.btnClose);
                btnSubmit = rootView.FindViewById<Button>(Resource.Id.btnSubmit);
                btnScan.Click += delegate { Scan(); };
                btnClose.Click += delegate { Finish(); };
                btnSubmit.Click += BtnSubmit_Click;
                txtMaterial.TextChanged += delegate { HideErrorMessage(errorMaterial); };
                // The spinner gets a copy of the static list, while the selection handler indexes
                // the static list itself.
                var typeAdapter = new SpinAdapter(Activity, Resource.Layout.spinner_row, _materialsList.ToList());

                typeAdapter.SetDropDownViewResource(Resource.Layout.spinner_row);
                ddlMaterial.Adapter = typeAdapter;
                ddlMaterial.ItemSelected += GetSelectedMaterial;
                dialog = new Dialog(contx);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex);
            }
            return rootView;
        }
        public override void OnStart()
        {
            try
            {
                base.OnStart();
                btnSubmit.Typeface = customFontTypeMed;
                if (Dialog != null)
                {
                    // Fills the screen width and the height less 260 pixels, e.g. 1660 of 1920
                    // pixels.
                    Dialog.Window.SetLayout((Resources.DisplayMetrics.WidthPixels), (Resources.DisplayMetrics.HeightPixels - (260)));
                }

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex);
            }
        }
        public override void OnAttach(Context context)
        {
            try
            {
                base.OnAttach(context);

                // Kept for creating the dialog and for the popup in submit, which needs the host
                // to implement IPopUpDisplayService.
                contx = context;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex);
            }
        }

        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // The text box and submit are run on the UI thread: a scan fills the box, submits
                // at once as if the button were pressed, then calls ContinueWithBarcodeScanning.
                Activity.RunOnUiThread(() =>
                {
                    txtMaterial.Text = barcode.Content;
                    BtnSubmit_Click(null, null);
                    ContinueWithBarcodeScanning();
                });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex);
            }



        }

        private void GetSelectedMaterial(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The spinner's first child is the selected-item view and is recoloured white each
            // time; the event id is then used as the index into the static list.
            var t = (TextView)((ViewGroup)ddlMaterial).GetChildAt(0);
            t.SetTextColor(Color.White);
            if (_materialsList != null && _materialsList.Count > 0)
            {
                txtMaterial.Text = _materialsList[(int)e.Id];
            }
        }
        /// <summary>
        /// Checks run in order: empty text shows the mandatory error, an empty first validation
        /// entry shows not-found, "UNKNOWN" in any case shows a popup, and anything else closes the
        /// dialog and passes the barcode and the text as typed to the parent; a null result does
        /// nothing.
        /// </summary>
        private void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(txtMaterial.Text))
                {
                    ShowErrorMessage(errorMaterial, Resource.String.errorMaterialISMandatory);
                    return;
                }


                // Validation gets the trimmed text.
                var result = new CrossDockController().ValidateICCMaterial(txtMaterial.Text.Trim());

                if (result != null)
                {
                    if (string.IsNullOrWhiteSpace(result[0]))
                    {
                        ShowErrorMessage(errorMaterial, Resource.String.errorMaterialnotFound);
                        return;
                    }
                    else if ((result[0]).Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase))
                    {
                        (contx as IPopUpDisplayService).ShowPopupOk(Resource.String.errorUnknownMaterial, null);
                        return;
                    }
                    else
                    {
                        Finish();
                        parentActivity.ResolveBarcodeMaterial(_barcode, txtMaterial.Text);
                       
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and its message shown in the error label.
                NGLog.Logger().Error(ex);
                ShowErrorMessage(errorMaterial, ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clears any error and hides the label; Invisible keeps its layout space.
        /// </summary>
        private void HideErrorMessage(TextView textView)
        {
            textView.Error = null;
            textView.Visibility = ViewStates.Invisible;
        }
        /// <summary>
        /// The two overloads differ only in taking a string resource id or literal text.
        /// </summary>
        private void ShowErrorMessage(TextView textView, int resourceStringId)
        {
            textView.SetText(resourceStringId);
            textView.Visibility = ViewStates.Visible;
        }

        private void ShowErrorMessage(TextView textView, string messageText)
        {
            textView.Text = messageText;
            textView.Visibility = ViewStates.Visible;
        }
    }
}
