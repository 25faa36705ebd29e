/*
 * Fragment for entering a material number, either typed or filled in by a scan, and validating it
 * through the host DirectDeliveryMainActivity. On Add, the text is upper-cased and trimmed and
 * then sent to ValidateICCMaterial. On Success the fragment finishes with an
 * AddMaterialDDResultPack holding that normalised text and the returned description. A Cancelled
 * result or any exception shows the message under the field with an error border, which the next
 * edit clears; back finishes with null.
 */
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.DirectDelivery;
using Draravo.LiMA_NG.HardwareAbstraction;
using System;
using System.Collections.Generic;


namespace Draravo.LiMA_NG.Droid
{
    public class AddMaterialDD : LNGFragment
    {
        protected TextView txtErrorMsg;
        protected EditText edMatNum;
        private string validatedMaterial;

		/// <summary>
		/// Returns null only if construction throws; that case is logged at Information level.
		/// </summary>
		public static AddMaterialDD NewInstance()
		{
            try
            {
                AddMaterialDD adfragment = new AddMaterialDD();
                return adfragment;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Information(ex, "Exception");
            }
            return null;
        }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            View view = null;
            try
            {
                view = inflater.Inflate(Resource.Layout.add_material_dd, container, false);

                view.FindViewById<TextView>(Resource.Id.txtCaption);
                this.txtErrorMsg = view.FindViewById<TextView>(Resource.Id.txtErrorMessage);
                edMatNum = view.FindViewById<EditText>(Resource.Id.et_AddMaterialMatSearch);
                edMatNum.TextChanged += EdMatNum_TextChanged;

                var btnBarcode = (ImageButton)view.FindViewById(Resource.Id.ibtnMaterialDDBarcode);
                btnBarcode.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                btnBarcode.Click += (s, e) => Scan();

                view.FindViewById<Button>(Resource.Id.ibtnMaterialAdd).Click += BtnSubmit_Click;
                view.FindViewById<ImageButton>(Resource.Id.ibtnMaterialBack).Click += (s, e) => Finish(null);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

            return view;
		}

        protected override bool BarcodeScannerEnabled() { return true; }
        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // Unlike the delivery screen, a scan here only fills the field, so the user still
                // presses Add; scanning resumes right after.
                Activity.RunOnUiThread(() =>
                {
                    edMatNum.Text = barcode.Content;
                    ContinueWithBarcodeScanning();
                });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Virtual so subclasses can change how an edit clears the error state set by
        /// ShowUIValidation.
        /// </summary>
        protected virtual void EdMatNum_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                this.txtErrorMsg.Text = string.Empty;
                this.txtErrorMsg.Visibility = ViewStates.Invisible;
                this.edMatNum.SetBackgroundResource(Resource.Drawable.txt_border);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Passed to Finish on success; Material holds the normalised input, not the text as typed.
        /// </summary>
        public struct AddMaterialDDResultPack
        {
            public string Material { get; set; }
            public string MaterialDescription { get; set; }
        }

        protected virtual async void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Example: an input of ' abc12 ' is sent for validation, and returned in the
                // result, as 'ABC12'.
                var material = edMatNum.Text.ToUpper().Trim();
                // If the host is not a DirectDeliveryMainActivity, the cast gives null and the
                // catch below shows the resulting exception's message.
                var result = await (Activity as DirectDeliveryMainActivity).ValidateICCMaterial(material);
                // Recorded after the await, so ProcessResult returns exactly the value that was
                // validated.
                validatedMaterial = material;
                ProcessResult(result);
            }
            catch (Exception ence)
            {
                ShowUIValidation(ence.Message.ToString()) ;
            }
        }

        private void ProcessResult(LNGControllerResult result)
        {
            // Only Cancelled and Success are handled; other codes leave the fragment open with no
            // message.
            if (result.Result == LNGControllerResult.ResultCode.Cancelled)
            {
                ShowUIValidation(result.Data as string);
            }
            else if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                // Success must carry a string-to-string dictionary with a MaterialDescription key.
                var data = result.Data as Dictionary<string, string>;
                // The returned material is the normalised value that was sent for validation.
                Finish(new AddMaterialDDResultPack
                {
                    Material = validatedMaterial,
                    MaterialDescription = data["MaterialDescription"]
                });
            }
        }

        private void ShowUIValidation(string errMsg) {
            // Each shown message is also logged before the sound and highlight.
            NGLog.Logger().Error(errMsg, "Exception");
            CommonBase.playRumble(CommonBase.Sound.PopUpDialog);
            txtErrorMsg.Text = errMsg;
            this.txtErrorMsg.Visibility = ViewStates.Visible;
            edMatNum.SetBackgroundResource(Resource.Drawable.txt_error_border);
        }
    }
}
