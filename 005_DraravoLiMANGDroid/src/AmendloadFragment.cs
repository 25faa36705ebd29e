/*
 * Provides a dialog for entering a material number and a quantity by hand while amending a vehicle
 * load. The material number can be typed or scanned. When the material field loses focus, its text
 * goes to the host activity's MaterialValidation, and the Done button passes both fields to
 * SaveManualData. Each call returns an LNGControllerResult, and ProcessResult routes it by result
 * code and Owner string to show a description or an error, ask a yes/no question, or close the
 * dialog. The host activity is captured in OnAttach, which must happen before the validation and
 * save handlers run. Barcode registration starts in OnCreateView and is undone before each
 * dismissal.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Android.Graphics;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using static Android.Views.View;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG.Droid
{
    public class AmendloadFragment : LNGFragment
    {

        protected EditText qntyEntry;
        protected TextView quntyErrtxt;
        protected EditText materialEntry;
        protected TextView materialErrTxt;
        protected TextView materialNumberDesc;
        /// <summary>
        /// Host activity captured in OnAttach; validation, saving and view refresh all go through
        /// it.
        /// </summary>
        AmendVehicleLoadActivity activity;
        /// <summary>
        /// If construction throws, the exception is logged and null is returned instead of a
        /// fragment.
        /// </summary>
        public static AmendloadFragment NewInstance(Bundle bundle)
        {
            AmendloadFragment fragment = null;
            try
            {
                fragment = new AmendloadFragment();
                fragment.Arguments = bundle;

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetStyle((int)DialogFragmentStyle.NoFrame, Resource.Style.dialog);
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
                // attachToRoot is false, so the inflated layout is returned for the dialog to host
                // rather than added to the container here.
                view = inflater.Inflate(Resource.Layout.Add_Manual_Product_Dialog, container, false);
                var saveBtn = view.FindViewById<Button>(Resource.Id.action_manual_done);
                saveBtn.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                saveBtn.Click += (s, e) => { saveManualData(); };
                var btn_scan = (View)view.FindViewById<ImageButton>(Resource.Id.btn_scan);
                // The scan button is shown only when the scanner reports that it has its own UI;
                // otherwise it is removed from the layout.
                btn_scan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Gone;
                btn_scan.Click += (s, e) => { Scan(); };
                // After this, scanned barcodes are delivered to ProcessBarcode until
                // DeregisterForBarcodes is called.
                RegisterForBarcodes();
                var close = view.FindViewById<ImageButton>(Resource.Id.btn_cancel);
                // Deregistering before Dismiss keeps later scans from reaching a dialog that is no
                // longer shown.
                close.Click += (s, e) => { DeregisterForBarcodes(); Dismiss(); };
                materialEntry = view.FindViewById<EditText>(Resource.Id.edit_material);
                materialEntry.TextChanged += MaterialNumber_TextChanged;
                materialEntry.FocusChange += MaterialEntry_FocusChange;
                materialEntry.Touch += MaterialEntry_Touch;
                qntyEntry = view.FindViewById<EditText>(Resource.Id.edit_qnty);
                // Turning off long-click disables the long-press text menu on the quantity field.
                qntyEntry.LongClickable = false;
                qntyEntry.TextChanged += Quantity_TextChanged;
                materialNumberDesc = view.FindViewById<TextView>(Resource.Id.text_material_name);
                quntyErrtxt = view.FindViewById<TextView>(Resource.Id.text_qnty_error);
                materialErrTxt = view.FindViewById<TextView>(Resource.Id.text_material_number_error);

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }
        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // The view updates are marshalled onto the UI thread because they change widgets.
                Activity.RunOnUiThread(() =>
                {
                    materialEntry.Text = barcode.Content;
                    // If the material field had focus, moving focus to quantity makes it lose
                    // focus, which starts validation of the scanned number in
                    // MaterialEntry_FocusChange.
                    qntyEntry.RequestFocus();
                    ContinueWithBarcodeScanning();
                });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private void MaterialEntry_Touch(object sender, TouchEventArgs e)
        {
            materialEntry.RequestFocusFromTouch();
            materialEntry.Focusable = true;
            // The numeric keypad is used only when the configured product code type is exactly
            // "Num"; a missing key falls back to "" and gives the full keyboard.
            bool showNumPad = ConfigurationManager.Instance.GetKeyAsStringOrDefault("EnterCylinder\\ProdCodeType", "") == "Num";
            LNGUIManager.Instance.ShowSoftKeyboard(materialEntry, showNumPad);
        }

        /// <summary>
        /// When the field loses focus with non-empty text, the number is validated. When it gains
        /// focus, the cursor moves to the end and quantity is cleared, so a changed material always
        /// needs a fresh quantity.
        /// </summary>
        protected async void MaterialEntry_FocusChange(object sender, FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                if (!string.IsNullOrEmpty(materialEntry.Text))
                {
                    ProcessResult(await activity.MaterialValidation(materialEntry.Text));
                }
            }
            else
            {
                materialEntry.SetSelection(materialEntry.Text.Length);
                qntyEntry.Text = string.Empty;
            }
        }
        private void ProcessResult(LNGControllerResult result)
        {
            // The payload is read as a string-keyed dictionary; which keys are read depends on the
            // branch below.
            var resultData = result.Data as Dictionary<string, object>;
            // This check stands apart from the chain below, so a description result is handled
            // before the Failure, Warning and Confirm cases are tested.
            if (result.Result == LNGControllerResult.ResultCode.Success_2 && result.Owner == "MaterialDescription")
            {
                materialNumberDesc.Visibility = ViewStates.Visible;
                materialNumberDesc.Text = resultData["MaterialDescription"] as string;
                materialErrTxt.Visibility = ViewStates.Invisible;
                
            }
            if (result.Result == LNGControllerResult.ResultCode.Failure)
            {
                if (result.Owner == "materialEntry")
                {
                    CommonBase.playRumble(CommonBase.Sound.Beep_0);
                    // The text is cleared before the error is shown because clearing it fires
                    // MaterialNumber_TextChanged, which hides the error label; the reverse order
                    // would hide the new message again.
                    materialEntry.Text = string.Empty;
                    materialErrTxt.Visibility = ViewStates.Visible;
                    materialErrTxt.Text = resultData["errMessage"] as string;
                    materialEntry.SetBackgroundResource(Resource.Drawable.error);
                }
                else if (result.Owner == "qntyEntry")
                {
                    CommonBase.playRumble(CommonBase.Sound.Beep_0);
                    quntyErrtxt.Text= resultData["errMessage"] as string;
                    quntyErrtxt.Visibility = ViewStates.Visible;
                    qntyEntry.SetBackgroundResource(Resource.Drawable.error);
                    qntyEntry.RequestFocus();

                }
            }

            else if (result.Result == LNGControllerResult.ResultCode.Warning)
            {
                // A Warning owned by SaveAmendLoad ends the dialog: the activity view is
                // refreshed, barcodes are deregistered and the dialog closes.
                if (result.Owner == "SaveAmendLoad")
                {
                    activity.UpdateView();
                    DeregisterForBarcodes();
                    Dismiss();
                }
              
            }
            else if (result.Result == LNGControllerResult.ResultCode.Confirm)
            {
                    var resultData1 = result.Data as Dictionary<string, object>;
                    // alert is declared before the call so the Yes handler can capture it and
                    // dismiss the popup once the product lookup finishes.
                    AlertDialog alert = null;
                    alert = ShowPopupYesNo(Convert.ToString(resultData1["message"]), async (s, e) =>
                    {
                        Material isocontainer = new Material();
                        var materialData = resultData1["Data"] as Dictionary<string, object>;
                        // For Yes, a Material is built from the nested "Data" dictionary, with
                        // ExpandedGroup as icc_container, empty units and material type "01", and
                        // the lookup by MaterialNumber is awaited.
                        isocontainer.icc_container = Convert.ToInt32(materialData["ExpandedGroup"]);
                        isocontainer.sales_uom = string.Empty;
                        isocontainer.volume_uom = string.Empty;
                        isocontainer.material_type = "01";

                        await Product.GetProductByNumber(Convert.ToString(materialData["MaterialNumber"]), true, false, isocontainer, false);
                        alert.Dismiss();
                     
                    }, (s, e) => {
                        // Answering No clears the material number so that another one must be
                        // entered.
                        materialEntry.Text = string.Empty;


                    });
            }
        }
        /// <summary>
        /// Both fields are sent as raw text under the keys "materialEntry" and "qntyEntry", the
        /// same strings ProcessResult expects as Owner on a failure, so each error lands under its
        /// own field.
        /// </summary>
        protected async void saveManualData()
        {
            try
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("materialEntry", materialEntry.Text);
                dic.Add("qntyEntry", qntyEntry.Text);
                var result = await activity.SaveManualData(dic);
                ProcessResult(result);


            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        // Setting height of full screen
        public override void OnStart()
        {
            try
            {
                base.OnStart();
                // Dialog is checked for null because the fragment can be shown without a dialog
                // window.
                if (Dialog != null)
                {
                    // The dialog takes the full screen width and the screen height less 260
                    // pixels; for example, a 1920-pixel-tall display gives a 1660-pixel dialog.
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels,
                Resources.DisplayMetrics.HeightPixels - 260);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        public override void OnAttach(Android.Content.Context context)
        {
            try
            {
                base.OnAttach(context);
                // The host context is cast to AmendVehicleLoadActivity; if the cast throws, the
                // exception is logged and activity remains unset.
                activity = (AmendVehicleLoadActivity)context;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Editing the quantity clears its error and restores the normal background. It also blanks
        /// the material error text but leaves that label's visibility unchanged.
        /// </summary>
        private void Quantity_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            quntyErrtxt.Text = string.Empty;
            quntyErrtxt.Visibility = ViewStates.Invisible;
            qntyEntry.SetBackgroundResource(Resource.Drawable.text_cylinder);
            materialErrTxt.Text = string.Empty;
        }
        /// <summary>
        /// Mirrors Quantity_TextChanged, and also hides the description, since it belonged to the
        /// previous number.
        /// </summary>
        private void MaterialNumber_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            materialErrTxt.Text = string.Empty;
            materialErrTxt.Visibility = ViewStates.Invisible;
            materialNumberDesc.Visibility = ViewStates.Invisible;
            materialEntry.SetBackgroundResource(Resource.Drawable.text_cylinder);
            quntyErrtxt.Text = string.Empty;
        }
    }

}
