/*
 * Lets the user type or scan a material number and checks it with the plant-inventory controller.
 * Pressing OK sends the field text to the controller's AddMaterial view. The result either marks
 * the field with an error message or closes the fragment with a result pack that holds the
 * material and its description. A scanned barcode fills the same field. Any change to the text
 * clears the error again, so an error stays on screen only until the next edit.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using File = Java.IO.File;
using Android.Views.InputMethods;
using Draravo.LiMA_NG.Common;
using Android.Content.Res;
using Android.Locations;
using Android.Graphics;
using Android.Runtime;
using Uri = Android.Net.Uri;
using Android.Util;
using Android.Provider;
using AlertDialog = Android.App.AlertDialog;
using Android.Hardware;
using StickyListHeaders;
using Android.Telephony;
using Java.Lang;
using Draravo.LiMA_NG.HardwareAbstraction;
using Android.Text.Method;
using Draravo.LiMA_NG.Droid.Common;

namespace Draravo.LiMA_NG.Droid
{
    class PlantInventoryAddMaterial : LNGFragment
    {
        private TextView txtErrorMsg;
        private EditText edMatNum;
        private ILNGController controller;

        /// <summary>
        /// This is the value handed to Finish on success. Both properties are copied from the
        /// controller's result dictionary keys "Material" and "MaterialDescription".
        /// </summary>
        public struct PlantInventoryAddMaterialResultPack
        {
            public string Material { get; set; }
            public string MaterialDescription { get; set; }
        }

        public static PlantInventoryAddMaterial NewInstance()
        {
            return new PlantInventoryAddMaterial();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;

            try
            {
                view = inflater.Inflate(Resource.Layout.plant_inventory_material_add, container, false);

                // The controller is fetched here, so the OK handler works only after OnCreateView
                // has run. If anything in this block throws, the error is logged and the view is
                // returned as far as it got, possibly null.
                controller = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.PlantInventory);

                txtErrorMsg = view.FindViewById<TextView>(Resource.Id.txtError);

                Button btnOk = view.FindViewById<Button>(Resource.Id.btnOk);
                ImageButton btnCancel = view.FindViewById<ImageButton>(Resource.Id.btnClose);
                edMatNum = view.FindViewById<EditText>(Resource.Id.edMatNum);


                View scanButton = view.FindViewById<ImageButton>(Resource.Id.imgScanUGCBarcode);
                // Invisible rather than Gone keeps the button's space in the layout when the
                // scanner has no on-screen UI.
                scanButton.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                scanButton.Click += (s, e) =>
                {
                    Scan();
                };

                edMatNum.TextChanged += EdMatNum_TextChanged;
                edMatNum.CustomSelectionActionModeCallback = new TextEditorCallBack();

                btnOk.Click += async (a, b) =>
                {
                    // The raw field text is sent with event id 0. Because of the await,
                    // ProcessResult runs after the controller answers.
                    ProcessResult(await controller.ProcessUserEvent((int)PlantInventoryController.Views.AddMaterial, 0, edMatNum.Text));
                };

                btnCancel.Click += (a, b) =>
                {
                    Finish();
                };
            }
            catch (System.Exception ex)
            {
                NGLog.Logger(nameof(OnCreateView)).Error(ex, "Exception");
            }

            return view;
        }

        /// <summary>
        /// Runs on every text change, including the one a scan causes, and undoes the error message
        /// and red border that ProcessResult sets.
        /// </summary>
        private void EdMatNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtErrorMsg.Text = string.Empty;
            txtErrorMsg.Visibility = ViewStates.Invisible;
            edMatNum.SetBackgroundResource(Resource.Drawable.EditBoxBackground);
        }

        private void ProcessResult(LNGControllerResult result)
        {
            // Only results owned by "AddMaterial" with ShowError or FinishMilestone do anything.
            // Any other result leaves the fragment open and unchanged.
            if (result.Result == LNGControllerResult.ResultCode.ShowError)
            {
                if (result.Owner == "AddMaterial")
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    txtErrorMsg.Text = Convert.ToString(result.Data);
                    txtErrorMsg.Visibility = ViewStates.Visible;
                    edMatNum.SetBackgroundResource(Resource.Drawable.ErrorBorder);

                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishMilestone)
            {
                if (result.Owner == "AddMaterial")
                {
                    // This cast assumes FinishMilestone data is a Dictionary<string,string>
                    // holding both keys. A missing key throws KeyNotFoundException, which nothing
                    // here catches.
                    var data = (Dictionary<string,string>)result.Data;
                    Finish(new PlantInventoryAddMaterialResultPack { Material = data["Material"], MaterialDescription = data["MaterialDescription"]});
                }
            }
        }

        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            // The field is updated through RunOnUiThread. Setting Text raises TextChanged, which
            // clears any earlier error before scanning resumes.
            Activity.RunOnUiThread(async () =>
            {
                edMatNum.Text = barcode.Content;
                ContinueWithBarcodeScanning();
            });
        }
    }
}
