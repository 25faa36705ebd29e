/*
 * Implements a dialog for entering a serial number, material number and quantity by hand, and
 * saves them through the hosting ProcessingGen5Audit activity. The serial field controls the
 * quantity field. A real serial locks the quantity at "1", while an empty serial or "UNKNOWN"
 * unlocks it. Its focus and text handlers keep the two fields in step and show "UNKNOWN" in place
 * of a blank. On save, the method works out the serial and quantity to send, calls SaveSerial, and
 * acts on the result code: it marks the failing field, offers an unknown-material popup, or
 * displays the entry and closes.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Common;
using Android.Util;
using Android.Text;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Dialog-style fragment. The activity reference set in OnCreate is used by every save path.
    /// </summary>
    public class ManualSerialFragment : LNGFragment
    {
        private EditText txtSerialNumber;
        private EditText txtMaterialNumber;
        private EditText txtQuantity;
        private TextView errSerialNumber;
        private TextView errMaterialNumber;
        private TextView errQuantity;
        /// <summary>
        /// Hosting activity, cast once in OnCreate. SaveSerial, SaveUnknownMaterial and DisplayData
        /// all go through it.
        /// </summary>
        private ProcessingGen5Audit activity;

        public static ManualSerialFragment NewInstance(Bundle bundle)
        {
            var fragment = new ManualSerialFragment() { Arguments = bundle };
            return fragment;
        }

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // Applies the frameless dialog style before the dialog is built.
                SetStyle(Android.App.DialogFragmentStyle.NoFrame, Resource.Style.notitle_dialog);
                activity = (ProcessingGen5Audit)Activity;
                var dialog = Dialog;
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }

        }
        public override void OnStart()
        {

            try
            {
                base.OnStart();
                // Dialog can be null when the fragment is not shown as a dialog, so the resize is
                // skipped in that case.
                if (Dialog != null)
                {
                    // Sizes the dialog to the full screen width and the screen height minus 260
                    // pixels.
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels - 260);
                }
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }

        }

        /// <summary>
        /// Only forwards to the base class, logging any exception it throws.
        /// </summary>
        public override void OnAttach(Android.Content.Context context)
        {
            try
            {
                base.OnAttach(context);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                // Each of the three fields is set up the same way: long-click and selection are
                // switched off, selection action mode goes to TextEditorCallBack, and a
                // TextChanged handler clears that field's error marking.
                view = inflater.Inflate(Resource.Layout.fragment_manual_Serialno, container, false);

                errSerialNumber = view.FindViewById<TextView>(Resource.Id.errorSerialNo);
                txtSerialNumber = view.FindViewById<EditText>(Resource.Id.txtSerialNo);
                txtSerialNumber.LongClickable = false;
                txtSerialNumber.SetTextIsSelectable(false);
                txtSerialNumber.CustomSelectionActionModeCallback = new TextEditorCallBack();

                #region Text Change
                // To change Background for SerialNumber
                txtSerialNumber.TextChanged += OnSerialNumberTextChange;
                #endregion

                #region Focus Change   
                // To set whether Quantity is editable based on whether the Serial number is unknown
                txtSerialNumber.FocusChange += OnSerialNumberFocusChange;
                #endregion


                errMaterialNumber = view.FindViewById<TextView>(Resource.Id.ErrorMaterialNo);
                txtMaterialNumber = view.FindViewById<EditText>(Resource.Id.txtMaterialNo);
                // Gives the material field the initial focus.
                txtMaterialNumber.RequestFocus();
                txtMaterialNumber.LongClickable = false;
                txtMaterialNumber.SetTextIsSelectable(false);
                txtMaterialNumber.CustomSelectionActionModeCallback = new TextEditorCallBack();

                #region Text Change
                // To change Background for MaterialNumber
                txtMaterialNumber.TextChanged += (sender, eventArgs) =>
                {
                    errMaterialNumber.Error = null;
                    errMaterialNumber.Visibility = ViewStates.Invisible;
                    txtMaterialNumber.SetBackgroundResource(Resource.Drawable.editxt_underline_with_round_corners);
                };
                #endregion

                errQuantity = view.FindViewById<TextView>(Resource.Id.errQuantity);
                txtQuantity = view.FindViewById<EditText>(Resource.Id.txtQuantity);
                txtQuantity.LongClickable = false;
                txtQuantity.SetTextIsSelectable(false);
                txtQuantity.CustomSelectionActionModeCallback = new TextEditorCallBack();

                #region Text Change
                // To change Background for Quantity
                txtQuantity.TextChanged += (sender, eventArgs) =>
                {

                    errQuantity.Error = null;
                    errQuantity.Visibility = ViewStates.Invisible;
                    txtQuantity.SetBackgroundResource(Resource.Drawable.editxt_underline_with_round_corners);

                };

                #endregion

                #region Numeric Input
                // Limits quantity entry to a numeric keyboard with no suggestions.
                txtQuantity.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
                #endregion


                Button btnSave = view.FindViewById<Button>(Resource.Id.btnCreateMaterial);
                btnSave.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnSave.Click += (sender, eventArgs) =>
                {
                    SaveSerialDetails();
                };

                ImageButton btnCloseDialog = view.FindViewById<ImageButton>(Resource.Id.btnCloseDialog);
                btnCloseDialog.Click += (sender, eventArgs) =>
                {
                    Finish(null);
                };


            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
            return view;
        }

        /// <summary>
        /// If serial number is unknown/ empty then Quantity is editable,
        /// otherwise Quantity is not editable and quantity = 1 
        /// </summary>
        private void OnSerialNumberFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Leaving the serial field: a blank serial, or "unknown" in any case, is normalised to
            // "UNKNOWN". Setting the text runs OnSerialNumberTextChange, which enables the
            // quantity and empties it.
            if (!e.HasFocus)
            {

                if (string.IsNullOrEmpty(txtSerialNumber.Text) || txtSerialNumber.Text.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase))
                {
                    // For example, leaving with "" sets "UNKNOWN", and the text handler then
                    // leaves Quantity enabled and set to "".
                    txtSerialNumber.Text = "UNKNOWN";
                    txtQuantity.Enabled = true;
                }
                else
                {
                    // A real serial means exactly one item, so the quantity is locked at "1".
                    txtQuantity.Enabled = false;
                    txtQuantity.Text = "1";
                }
            }
            else
            {
                // Entering the serial field disables the quantity first. If the field held
                // "UNKNOWN", clearing it runs the text handler, and because "" counts as unknown,
                // Quantity ends up enabled and empty again.
                txtQuantity.Enabled = false;
                if (txtSerialNumber.Text.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase))
                {
                    txtSerialNumber.Text = string.Empty;
                }
            }
        }

        private void OnSerialNumberTextChange(object sender, Android.Text.TextChangedEventArgs e)
        {

            // Runs on every serial change, including the changes made from code in
            // OnSerialNumberFocusChange.
            errSerialNumber.Error = null;
            errSerialNumber.Visibility = ViewStates.Invisible;
            txtSerialNumber.SetBackgroundResource(Resource.Drawable.editxt_underline_with_round_corners);

            // Quantity is editable only for an empty or "UNKNOWN" serial. For example, typing "A"
            // disables the quantity and sets it to "1", and deleting back to "" re-enables it and
            // empties it.
            txtQuantity.Enabled = string.IsNullOrEmpty(txtSerialNumber.Text) || txtSerialNumber.Text.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase);
            txtQuantity.Text = txtQuantity.Enabled ? string.Empty : "1";
        }


        private async void SaveSerialDetails()
        {
            // Removes commas from the material field before it is read, for example "12,345"
            // becomes "12345".
            txtMaterialNumber.Text = txtMaterialNumber.Text.Replace(",", string.Empty);
            // "UNKNOWN" is sent as null. An empty serial (for example when saving while the serial
            // field still has focus) is sent as "", and it takes the quantity from the field just
            // as null does.
            string serialNumber = txtSerialNumber.Text.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase) ? null : txtSerialNumber.Text;
            string materialNumber = txtMaterialNumber.Text.Trim();
            // Any real serial forces the quantity to "1", whatever the field shows.
            string quantity = string.IsNullOrEmpty(serialNumber) ? txtQuantity.Text : "1";

            var result = await activity.SaveSerial(serialNumber, materialNumber, quantity);
            if (result.Result == LNGControllerResult.ResultCode.ShowError)
            {
                CommonBase.playRumble(CommonBase.Sound.negative);
                // Owner must hold the name of a UIViewHolder member, and it selects which of the
                // three fields shows the error. Other members mark no field.
                switch ((CustomerBlindAuditController.UIViewHolder)Enum.Parse(typeof(CustomerBlindAuditController.UIViewHolder), result.Owner))
                {
                    case CustomerBlindAuditController.UIViewHolder.SerialNumber:
                        txtSerialNumber.RequestFocus();
                        txtSerialNumber.SetBackgroundResource(Resource.Drawable.editxt_error_with_round_corners);
                        errSerialNumber.Text = result.Data as string;
                        errSerialNumber.Visibility = ViewStates.Visible;
                        break;
                    case CustomerBlindAuditController.UIViewHolder.MaterialNumber:
                        txtMaterialNumber.RequestFocus();
                        txtMaterialNumber.SetBackgroundResource(Resource.Drawable.editxt_error_with_round_corners);
                        errMaterialNumber.Text = result.Data as string;
                        errMaterialNumber.Visibility = ViewStates.Visible;
                        break;
                    case CustomerBlindAuditController.UIViewHolder.Quantity:
                        txtQuantity.SetBackgroundResource(Resource.Drawable.editxt_error_with_round_corners);
                        txtQuantity.RequestFocus();
                        errQuantity.Text = result.Data as string;
                        errQuantity.Visibility = ViewStates.Visible;
                        break;
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.PopupBox)
            {
                Dictionary<string, string> data = result.Data as Dictionary<string, string>;
                // The variable is declared before ShowPopupYesNo so both handlers can capture it.
                // It is assigned before either button can be clicked.
                AlertDialog dialog = null;
                dialog = ShowPopupYesNo(data["PopUpMessage"],
                    new EventHandler((sender, eventArgs) =>
                    {
                        Finish(null);
                        DismissDialog(dialog);
                        // Yes: uses the serial, material and quantity captured when the save
                        // began, not the current field text, and passes a final argument of 1.
                        this.activity.SaveUnknownMaterial(serialNumber, materialNumber.ToUpper(), data["MaterialDescription"], quantity, 1);
                    }),
                    new EventHandler((sender, eventArgs) =>
                    {
                        // No: closes only the popup, then empties and refocuses the material field
                        // so a new number can be entered.
                        DismissDialog(dialog);
                        txtMaterialNumber.Text = string.Empty;
                        txtMaterialNumber.RequestFocus();
                    }));

            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                // Displays the entry with the serial as sent (null for "UNKNOWN"), the uppercased
                // material and Data as a string, then closes the dialog.
                activity.DisplayData(serialNumber, materialNumber.ToUpper(), result.Data as string, quantity, 0);
                Finish(null);
            }
        }
    }
}
