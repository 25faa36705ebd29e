/*
 * Implements a dialog where the user keys in a material number and a quantity by hand and then
 * saves them through the hosting ProcessingGen5Audit activity. OnCreateView wires the fields and
 * buttons. When the material field loses focus, its value is validated, and the description or an
 * error is shown in the label under it. The save button strips commas and sends both values to
 * SaveMaterial. The result code then decides what happens next: an error is marked on a field, a
 * yes/no popup offers to save the material as unknown, or the entry is displayed and the dialog
 * closes.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Dialog-style fragment. OnCreate must run before the handlers fire, because the handlers call
    /// into the activity reference set there.
    /// </summary>
    public class ManualMaterialFragment : LNGFragment
    {
        private EditText txtQuantity;
        private EditText txtMaterialNumber;
        /// <summary>
        /// Label under the quantity field. It is hidden until SaveMaterialDetails reports a
        /// quantity error.
        /// </summary>
        private TextView errorQuantity;
        /// <summary>
        /// Label under the material field, used for two things: the black description text from
        /// validation, or a red error message.
        /// </summary>
        private TextView errorMaterialNumber;
        /// <summary>
        /// Hosting activity, cast once in OnCreate. Validation, saving and result display all go
        /// through it.
        /// </summary>
        private ProcessingGen5Audit activity;

        public static ManualMaterialFragment NewInstance(Bundle bundle)
        {
            var fragment = new ManualMaterialFragment() { Arguments = bundle };
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // Applies the frameless dialog style in OnCreate, which runs before the dialog is
                // built.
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
                // Sizes the dialog to the full screen width and the screen height minus 460
                // pixels.
                Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels - 460);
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
                view = inflater.Inflate(Resource.Layout.manualMaterialNo, container, false);
                errorQuantity = view.FindViewById<TextView>(Resource.Id.errorQuantity);
                txtQuantity = view.FindViewById<EditText>(Resource.Id.txtQuantity);
                // Long-click and selection are switched off, and the selection action mode goes to
                // TextEditorCallBack, so the quantity can only be typed.
                txtQuantity.LongClickable = false;
                txtQuantity.SetTextIsSelectable(false);
                txtQuantity.CustomSelectionActionModeCallback = new TextEditorCallBack();
                txtQuantity.TextChanged += (sender, eventArgs) =>
                {
                    // The focus guard means only the user's own typing clears the error state.
                    // Text set from code while the field is unfocused leaves the marking in place.
                    if (txtQuantity.HasFocus)
                    {
                        errorQuantity.Error = null;
                        errorQuantity.Visibility = ViewStates.Invisible;
                        txtQuantity.SetBackgroundResource(Resource.Drawable.editxt_underline_with_round_corners);
                    }
                };
                errorMaterialNumber = view.FindViewById<TextView>(Resource.Id.errorMaterialNumber);
                txtMaterialNumber = view.FindViewById<EditText>(Resource.Id.txtMaterialNo);
                txtMaterialNumber.LongClickable = false;
                txtMaterialNumber.SetTextIsSelectable(false);

                txtMaterialNumber.CustomSelectionActionModeCallback = new TextEditorCallBack();

                #region Focus Change
                // To change Background for MaterialNumber
                // To get Material Description when Focus Change
                txtMaterialNumber.FocusChange += OnMaterialNumberFocusChange;
                #endregion

                #region Text Change
                // To change Background for MaterialNumber
                txtMaterialNumber.TextChanged += (sender, eventArgs) =>
                {
                    // The colour is reset to black because this label also shows the validated
                    // description.
                    if (txtMaterialNumber.HasFocus)
                    {
                        errorMaterialNumber.Error = null;
                        errorMaterialNumber.Visibility = ViewStates.Invisible;
                        errorMaterialNumber.SetTextColor(Color.Black);
                        txtMaterialNumber.SetBackgroundResource(Resource.Drawable.editxt_underline_with_round_corners);
                    }
                };
                #endregion

                Button btnSave = view.FindViewById<Button>(Resource.Id.btnCreateMaterial);
                // The bold font is loaded from the app's assets every time the view is created.
                btnSave.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnSave.Click += (sender, eventArgs) =>
                {
                    SaveMaterialDetails();
                };

                ImageButton btnCloseDialog = view.FindViewById<ImageButton>(Resource.Id.btnCloseDialog);
                btnCloseDialog.Click += (sender, eventArgs) =>
                {
                    // Closes the dialog without saving, using the same Finish(null) call that
                    // follows a successful save.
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
        /// Based on the material number, the material description is shown.
        /// </summary>
        private async void OnMaterialNumberFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Validates only when focus leaves the field and the trimmed text is not blank.
            // Gaining focus or tabbing past an empty field does nothing.
            if (!string.IsNullOrEmpty(txtMaterialNumber.Text.Trim()) && !e.HasFocus)
            {
                // The trimmed material number and the untrimmed quantity text are both passed. The
                // quantity may still be empty at this point.
                var validateResult = await activity.ValidateMaterial(txtMaterialNumber.Text.Trim(), txtQuantity.Text);
                if (validateResult.Result == LNGControllerResult.ResultCode.Success)
                {
                    // On success, Data is a string array and its first element is shown as the
                    // material's description.
                    string[] data = validateResult.Data as string[];
                    errorMaterialNumber.SetText(data[0], TextView.BufferType.Normal);
                    errorMaterialNumber.Visibility = ViewStates.Visible;
                    errorMaterialNumber.SetTextColor(Color.Black);
                }
                else if (validateResult.Result == LNGControllerResult.ResultCode.ShowError)
                {
                    // The field has already lost focus here, so clearing it does not trigger the
                    // TextChanged reset, and the red message stays visible.
                    txtMaterialNumber.Text = string.Empty;
                    txtMaterialNumber.SetBackgroundResource(Resource.Drawable.editxt_error_with_round_corners);
                    errorMaterialNumber.SetTextColor(Color.Red);
                    errorMaterialNumber.Visibility = ViewStates.Visible;
                    errorMaterialNumber.Text = validateResult.Data as string;
                }
            }
        }

        /// <summary>
        /// To Save Manual Material number
        /// </summary>
        private async void SaveMaterialDetails()
        {
            // The commas are removed from the field itself, so later reads of the field see the
            // stripped value. For example, "12,345" becomes "12345". Trimming is applied only to
            // the value sent.
            txtMaterialNumber.Text = txtMaterialNumber.Text.Replace(",", string.Empty);
            var result = await activity.SaveMaterial(txtMaterialNumber.Text.Trim(), txtQuantity.Text);
            if (result.Result == LNGControllerResult.ResultCode.ShowError)
            {
                CommonBase.playRumble(CommonBase.Sound.negative);
                // Owner must hold the name of a UIViewHolder member, and it selects which field
                // shows the error. Members other than these two mark no field.
                switch ((CustomerBlindAuditController.UIViewHolder)Enum.Parse(typeof(CustomerBlindAuditController.UIViewHolder), result.Owner))
                {
                    case CustomerBlindAuditController.UIViewHolder.MaterialNumber:
                        txtMaterialNumber.Text = string.Empty;
                        txtMaterialNumber.RequestFocus();
                        txtMaterialNumber.SetBackgroundResource(Resource.Drawable.editxt_error_with_round_corners);
                        errorMaterialNumber.SetTextColor(Color.Red);
                        errorMaterialNumber.Text = result.Data as string;
                        errorMaterialNumber.Visibility = ViewStates.Visible;
                        break;
                    case CustomerBlindAuditController.UIViewHolder.Quantity:
                        txtQuantity.RequestFocus();
                        txtQuantity.SetBackgroundResource(Resource.Drawable.editxt_error_with_round_corners);
                        errorQuantity.Text = result.Data as string;
                        errorQuantity.Visibility = ViewStates.Visible;
                        break;
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.PopupBox)
            {
                Dictionary<string, string> data = result.Data as Dictionary<string, string>;
                // The variable is declared before ShowPopupYesNo so both handlers can capture it.
                // It holds the dialog by the time either button is clicked.
                AlertDialog dialog = null;
                dialog = ShowPopupYesNo(data["PopUpMessage"],
                    new EventHandler((sender, eventArgs) =>
                    {
                        // Yes: closes this fragment and the popup, then saves the uppercased
                        // material with Data's MaterialDescription, no serial, and a final
                        // argument of 0.
                        Finish(null);
                        DismissDialog(dialog);
                        activity.SaveUnknownMaterial(null, this.txtMaterialNumber.Text.ToUpper(), data["MaterialDescription"], txtQuantity.Text, 0);
                    }),
                    new EventHandler((sender, eventArgs) =>
                    {
                        // No: closes only the popup, then empties and refocuses the material field
                        // for a new entry.
                        DismissDialog(dialog);
                        txtMaterialNumber.Text = string.Empty;
                        txtMaterialNumber.RequestFocus();
                    }));
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                // Passes Data as a string together with the uppercased material and raw quantity,
                // with no serial, then closes the dialog.
                activity.DisplayData(null, txtMaterialNumber.Text.ToUpper(), result.Data as string, txtQuantity.Text, 0);
                Finish(null);
            }
        }


    }
}
