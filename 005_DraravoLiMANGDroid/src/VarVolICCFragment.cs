/*
 * A form fragment takes one variable-volume value, typed or scanned, and reports it to its owner
 * through the PacPush controller. Submit sends the raw field text, and close sends a null payload.
 * Barcode scans overwrite the field on the UI thread.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Business;
using Serilog;
using Draravo.LiMA_NG.HardwareAbstraction;
using System;
using Android.Text;
using static Android.Views.View;
using Android.App;
using Android.Text.Method;

namespace Draravo.LiMA_NG.Droid
{
    public class VarVolIccFragment : LNGFragment
    {

        private View view;
        private EditText inputVarVol;

        /// <summary>
        /// The owner is set here because both button handlers call it. A fragment built any other
        /// way has no owner to report to.
        /// </summary>
        public static VarVolIccFragment Create(IFragmentOwner o)
        {
            return new VarVolIccFragment { owner = o };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.varvol_form_iccvv, container, false);

            // Obtain references to UI elements
            ImageButton btnClose = view.FindViewById<ImageButton>(Resource.Id.btnClose);
            Button btnSubmit = view.FindViewById<Button>(Resource.Id.btnSubmit);
            inputVarVol = view.FindViewById<EditText>(Resource.Id.etVarVol);
            TextView txtMaterialDetails = view.FindViewById<TextView>(Resource.Id.txtMaterialDetails);

            btnClose.Click += BtnClose_Click;
            btnSubmit.Click += BtnSubmit_Click;

            return view;
        }

        private async void BtnSubmit_Click(object sender, EventArgs e)
        {
            // The text is sent as typed with no validation here, so an empty field submits an
            // empty string.
            await owner.ProcessFragmentResult((int)LNGController.ControllerIDConstants.PacPushController,
                (int)PacPushController.ActionResultCode.VarVolSubmitted, inputVarVol.Text);
        }

        private async void BtnClose_Click(object sender, EventArgs e)
        {
            await owner.ProcessFragmentResult((int)LNGController.ControllerIDConstants.PacPushController,
                (int)PacPushController.ActionResultCode.VarVolClosed, null);
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            // The scan handler may run off the UI thread, and Android views must be changed on the
            // UI thread. Each scan replaces rather than appends the field text.
            Activity.RunOnUiThread(() =>
            {
                inputVarVol.Text = barcode.Content;
                ContinueWithBarcodeScanning();
            });
        }

        /// <summary>
        /// Returning true opts this fragment into barcode scanning, which drives ProcessBarcode.
        /// </summary>
        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }
    }
}
