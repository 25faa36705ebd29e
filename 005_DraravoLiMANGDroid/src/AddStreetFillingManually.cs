/*
 * A full-screen dialog fragment for entering a street filling by hand: a tank id, a material and a
 * quantity, each typed or scanned. Two flags, scanTankId and scanMaterial, decide which field the
 * next barcode fills, and touching a field or scanning the tank id moves them. Saving checks
 * material and quantity locally, then hands a dictionary to the hosting ProcessingActivity, which
 * validates and stores it. An "AcceptUnknownMaterial" answer asks the user first and saves with an
 * extra UNKNOWN entry. Exceptions from validation are routed to a field's error label by words
 * found in their message.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Integration;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draravo.LiMA_NG.Droid
{
    public class AddStreetFillingManually : LNGFragment
    {
        /// <summary>
        /// Target of the next scanned barcode; when both flags are true, ProcessBarcode fills the
        /// tank id first.
        /// </summary>
        bool scanTankId;
        bool scanMaterial;
        Context contx;
        /// <summary>
        /// Decides whether the on-screen scan button is shown at all.
        /// </summary>
        protected bool IsUIBarcodeScanner => LNGBarcodeScanner.Instance.HasUI;
        EditText txtTankId;
        EditText txtMaterial;
        EditText txtQty;
        TextView errorTankId;
        TextView errorMaterial;
        TextView errorQuantity;

        ProcessingActivity parentActivity;

        /// <summary>
        /// The context argument is not used; the bundle becomes the fragment's Arguments.
        /// </summary>
        public static AddStreetFillingManually NewInstance(Activity context, Bundle bundle = null)
        {
            AddStreetFillingManually fragment = new AddStreetFillingManually { Arguments = bundle };
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.AppTheme);
                // The fragment only works inside a ProcessingActivity; with another host the cast
                // throws, the error is logged and parentActivity stays null.
                parentActivity = (ProcessingActivity)Activity;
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
                view = inflater.Inflate(Resource.Layout.StreetFillingManual, container, false);

                // Scanning starts at the tank id; scanMaterial keeps its default of false until
                // the tank id is scanned or the material field is touched.
                scanTankId = true;

                txtTankId = view.FindViewById<EditText>(Resource.Id.txtTankId);
                txtTankId.Touch += TankId_Touch;
                txtTankId.FocusChange += TankId_FocusChange;

                txtMaterial = view.FindViewById<EditText>(Resource.Id.txtMaterial);
                txtMaterial.Touch += Material_Touch;

                txtQty = view.FindViewById<EditText>(Resource.Id.txtQuantityScanned);
                // Quantity starts empty, so saving is rejected until a quantity is entered.
                txtQty.Text = string.Empty;
                txtQty.FocusChange += Quantity_FocusChange;

                errorTankId = view.FindViewById<TextView>(Resource.Id.erroTankId);
                errorMaterial = view.FindViewById<TextView>(Resource.Id.erroMaterial);
                errorQuantity = view.FindViewById<TextView>(Resource.Id.errorQuantity);

                Button btnSave = view.FindViewById<Button>(Resource.Id.saveButton);
                btnSave.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnSave.Click += delegate
                {
                    SaveManualData();
                };

                ImageButton btnClose = view.FindViewById<ImageButton>(Resource.Id.imgBtn_closeBatchFragment);
                btnClose.Click += delegate
                {
                    CloseBatchFragment();
                };

                View btnScan = view.FindViewById<ImageButton>(Resource.Id.imgBtn_scanner);
                // Invisible rather than Gone, so the button keeps its space in the layout.
                btnScan.Visibility = IsUIBarcodeScanner ? ViewStates.Visible : ViewStates.Invisible;
                btnScan.Click += delegate
                {
                    Scan();
                };
            }
            catch (Exception ex)
            {

                NGLog.Logger().Error(ex, "Exception");

            }
            return view;
        }

        private void TankId_Touch(object sender, View.TouchEventArgs e)
        {
            scanTankId = true;
            scanMaterial = false;
            txtTankId.Focusable = true;
            txtTankId.RequestFocusFromTouch();
            // The tank id always gets the numeric keyboard, unlike the material field, whose
            // keyboard depends on configuration.
            LNGUIManager.Instance.ShowSoftKeyboard(txtTankId, true);
        }

        private void Material_Touch(object sender, View.TouchEventArgs e)
        {
            scanMaterial = true;
            scanTankId = false;

            txtMaterial.RequestFocusFromTouch();
            txtMaterial.Focusable = true;

            bool isNumericOnly = false;
            // Numeric keyboard only when the EnterCylinder section's ProdCodeType setting matches
            // "Num"; otherwise a text keyboard is shown.
            if (ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeType", "Num"))
                isNumericOnly = true;
            else
                isNumericOnly = false;
            LNGUIManager.Instance.ShowSoftKeyboard(txtMaterial, isNumericOnly);
        }

        /// <summary>
        /// Local checks run first and each failure clears the field, shows its error and plays the
        /// error sound; the tank id is not checked here and is left to ValidateInput.
        /// </summary>
        void SaveManualData()
        {
            // checking for empty material barcode
            if (string.IsNullOrWhiteSpace(txtMaterial.Text.Trim()))
            {
                ShowErrorMessage(txtMaterial, errorMaterial, Resource.String.invalid_Material);
                CommonBase.playRumble(CommonBase.Sound.ERROR);
                return;
            }
            // checking for empty and zero quantities
            string strQuantity = txtQty.Text.Trim();
            // The literal "0" and "." checks come before float.TryParse, so a bare "." never
            // reaches the parse. Accepted range is greater than 0 up to 99999 inclusive. Text that
            // fails to parse is rejected as an invalid quantity.
            if (string.IsNullOrEmpty(strQuantity) || strQuantity == "0" || strQuantity == "."                   // rejecting zeros & decimal points
                                || !float.TryParse(strQuantity, out float qty) || qty <= 0 || qty > 99999) // as quantity and greater than 99999
            {
                ShowErrorMessage(txtQty, errorQuantity, Resource.String.Error_InvalidQuantity);
                CommonBase.playRumble(CommonBase.Sound.ERROR);
                return;
            }

            try
            {
                // Quantity is stored in normalised form, e.g. "05.50" becomes 5.5f and then "5.5";
                // material is upper-cased.
                Dictionary<string, object> input = new Dictionary<string, object>
                {
                    { "TankID", txtTankId.Text.Trim() },
                    { "Material", txtMaterial.Text.Trim().ToUpper() },
                    { "Qty", Convert.ToSingle(strQuantity).ToString() }
                };
                // Only "AcceptUnknownMaterial" and "Valid" lead anywhere; any other result leaves
                // the fragment open with no message.
                string validationResult = parentActivity.ValidateInput(input);
                if (validationResult == "AcceptUnknownMaterial")
                {
                    AlertDialog alert = null;
                    // The lambdas capture the variable alert, which has been assigned by the time
                    // a button is clicked.
                    alert = ShowPopupYesNo(Resource.String.acceptUnknownMaterial,
                        (ev, s) =>
                        {
                            input.Add("UNKNOWN", "true");
                            parentActivity.SaveStreetFillingData(input);
                            alert.Dismiss();
                            Finish();
                        },
                        (ev, s) =>
                        {
                            alert.Dismiss();
                        }
                    );
                }
                else if (validationResult == "Valid")
                {
                    parentActivity.SaveStreetFillingData(input);
                    Finish();
                }
            }
            catch (Exception ex)
            {

                NGLog.Logger().Error(ex, "Exception");

                CommonBase.playRumble(CommonBase.Sound.ERROR);
                // Checked in order and case-sensitively for "Barcode" and "material", e.g. a
                // message containing both goes to the tank id. "data" is matched in any case and
                // shown in a popup; other messages are only logged.
                if (ex.Message.Contains("Barcode"))
                {
                    ShowErrorMessage(txtTankId, errorTankId, ex.Message);
                    return;
                }
                if (ex.Message.Contains("material"))
                {
                    ShowErrorMessage(txtMaterial, errorMaterial, ex.Message);
                    return;
                }
                if (ex.Message.ToLower().Contains("data"))
                {
                    errorQuantity.Text = string.Empty;
                    ShowPopupOk(ex.Message, null);
                }
            }
        }

        /// <summary>
        /// Clears what the user typed, focuses the field, marks it with the error border and shows
        /// the given text.
        /// </summary>
        private void ShowErrorMessage(EditText editText, TextView textView, string messageText)
        {
            editText.Text = string.Empty;
            editText.RequestFocus();
            editText.SetBackgroundResource(Resource.Drawable.borderinput_color);
            textView.Text = messageText;
            textView.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Same as the string overload, but the message comes from a string resource id.
        /// </summary>
        private void ShowErrorMessage(EditText editText, TextView textView, int resourceStringId)
        {
            editText.Text = string.Empty;
            editText.RequestFocus();
            editText.SetBackgroundResource(Resource.Drawable.borderinput_color);
            textView.SetText(resourceStringId);
            textView.Visibility = ViewStates.Visible;
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // Views may only be changed on the UI thread, so the update is posted there.
                Activity.RunOnUiThread(() =>
                {
                    if (scanTankId)
                    {
                        txtTankId.Text = barcode.Content;
                        txtTankId.SetSelection(txtTankId.Text.Length);
                        // After the tank id, scanning moves to the material, and focus moves with
                        // it.
                        scanTankId = false;
                        scanMaterial = true;
                        txtMaterial.RequestFocus();
                    }
                    else if (scanMaterial)
                    {
                        txtMaterial.Text = barcode.Content;
                        txtMaterial.SetSelection(txtMaterial.Text.Length);
                        // scanMaterial stays true, so later scans overwrite the material until a
                        // field is touched.
                        txtQty.RequestFocus();
                    }
                    // Called after every barcode, whichever field took it, so scanning keeps
                    // going.
                    ContinueWithBarcodeScanning();
                });
            }
            catch (Exception ex)
            {

                NGLog.Logger().Error(ex, "Exception");

            }
        }

        private void TankId_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // Hides carriage returns in the single-line tank id, for example ones carried in
                // by a scan.
                txtTankId.TransformationMethod = HideReturnsTransformationMethod.Instance;
            }

        }

        private void Quantity_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                txtTankId.TransformationMethod = HideReturnsTransformationMethod.Instance;
            }

        }

        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();
                if (Dialog != null)
                {
                    // Dialog fills the screen width, and its height is the screen height minus 100
                    // pixels.
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels -100);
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
            }
            catch (Exception ex)
            {


                NGLog.Logger().Error(ex, "Exception");

            }
        }

        /// <summary>
        /// Closes the fragment without saving anything.
        /// </summary>
        void CloseBatchFragment()
        {
            Finish();
        }
    }
}
