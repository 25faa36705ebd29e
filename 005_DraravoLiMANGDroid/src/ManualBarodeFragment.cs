/*
 * Dialog for keying a cylinder barcode by hand during a Gen5 audit, with an optional second box
 * for typing it again. The fragment keeps its ProcessingGen5Audit host and leaves all checks to
 * it: leaving the first box runs ValidateBarcode, and Save runs SaveBarcode on both texts.
 * Business errors name a UIViewHolder case in Owner, which decides which box is cleared and
 * marked. Because typing in a box clears its error marks, each error path clears text before it
 * sets the error look. A MOVE_FORWARD reply to Save hands the barcode to the host's DisplayData
 * and closes the dialog.
 */
using System;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Android.Text;
using Android.Text.Method;

using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;

namespace Draravo.LiMA_NG.Droid
{
    public class ManualBarodeFragment : LNGFragment
    {
        private EditText txtBarcode;
        private EditText txtReenterBarcode;
        private TextView lblReenterBarcode;
        TextView errorBarcode;
        TextView errorReenterBarCode;
        /// <summary>
        /// Host activity, set in OnCreate; every validation and save goes through it.
        /// </summary>
        private ProcessingGen5Audit activity;
        

        public static ManualBarodeFragment NewInstance(Bundle bundle)
        {
            
           
            ManualBarodeFragment frag = new ManualBarodeFragment
            {
                Arguments = bundle
            };
            return frag;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // The host must be a ProcessingGen5Audit; otherwise the cast throws, the error is
                // logged, and activity stays null.
                activity = (ProcessingGen5Audit)Activity;
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.Dialog);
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
                view = inflater.Inflate(Resource.Layout.ManualBarcode, container, false);

                errorBarcode = view.FindViewById<TextView>(Resource.Id.errMsgBarcode);
                errorReenterBarCode = view.FindViewById<TextView>(Resource.Id.errMsgReenterBarcode);
                
                txtBarcode = view.FindViewById<EditText>(Resource.Id.txtBarcode);
                // Long-press and text selection are turned off on both boxes, and each box gets
                // its own TextEditorCallBack for the selection action mode.
                txtBarcode.LongClickable=false;
                txtBarcode.SetTextIsSelectable(false);
                txtBarcode.CustomSelectionActionModeCallback = new TextEditorCallBack();
                txtBarcode.FocusChange += OnBarcodeFocusChange;
                txtBarcode.TextChanged += delegate (object sender, Android.Text.TextChangedEventArgs eventArgs)
                {
                    errorBarcode.Error = null;
                    errorBarcode.Visibility = ViewStates.Invisible;
                    txtBarcode.SetBackgroundResource(Resource.Drawable.EditText);
                };
                
                txtReenterBarcode = view.FindViewById<EditText>(Resource.Id.txtReenterBarcode);
                txtReenterBarcode.LongClickable = false;
                txtReenterBarcode.SetTextIsSelectable(false);
                txtReenterBarcode.CustomSelectionActionModeCallback = new TextEditorCallBack();
                txtReenterBarcode.TextChanged += delegate (object sender,Android.Text.TextChangedEventArgs eventArgs)
                {
                    errorReenterBarCode.Error = null;
                    errorReenterBarCode.Visibility = ViewStates.Invisible;
                    txtReenterBarcode.SetBackgroundResource(Resource.Drawable.EditText);
                };
                lblReenterBarcode = view.FindViewById<TextView>(Resource.Id.lblReenterBarcode);
                // The re-enter label and box are shown only when the DeliverCylinder section's
                // ConfirmKeyedSerial check against "Yes" passes. Gone also removes their space
                // from the layout, and Save then sends the hidden box's empty text.
                lblReenterBarcode.Visibility = txtReenterBarcode.Visibility=ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "ConfirmKeyedSerial", "Yes") ? ViewStates.Visible:ViewStates.Gone;
                // Both boxes get the same keyboard, numeric when the EnterCylinder ValidSerialChar
                // keypad check passes and text otherwise, with suggestions off either way.
                if (ConfigurationManager.Instance.checkForKeyPadType("EnterCylinder", "ValidSerialChar"))
                {
                    txtBarcode.InputType = txtReenterBarcode.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.TextFlagNoSuggestions;
                }
                else
                {
                    txtBarcode.InputType = txtReenterBarcode.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
                }

                Button btnSave = view.FindViewById<Button>(Resource.Id.btnSave);
                btnSave.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnSave.Click += async delegate (object sender, EventArgs eventArgs)
                {
                    // Both texts are sent as typed, and the reply goes to ProcessResult.
                    this.ProcessResult(await this.activity.SaveBarcode(txtBarcode.Text, txtReenterBarcode.Text));
                };
                
                ImageButton btnCancel = view.FindViewById<ImageButton>(Resource.Id.btnCancel);
                btnCancel.Click += delegate (object sender, EventArgs eventArgs)
                {
                    // Cancel closes the dialog with a null result and saves nothing.
                    this.Finish(null);
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();
                if (Dialog != null)
                {
                    // Sizes the window to full screen width and to its height less 260 pixels, so
                    // 1080 by 1920 becomes 1080 by 1660. Sizing is skipped when Dialog is null.
                    Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels - 260);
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
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Validation runs only when the first box loses focus, on the trimmed text. Gaining focus
        /// shows the text plainly again so it can be edited.
        /// </summary>
        private async void OnBarcodeFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                var serialValidationResult = await this.activity.ValidateBarcode(this.txtBarcode.Text.Trim());
                if (serialValidationResult.Result == LNGControllerResult.ResultCode.BIZ_ERROR)
                {
                    // Both texts are cleared before the error look is set, because clearing fires
                    // the TextChanged handlers that would hide the message and reset the
                    // background.
                    txtBarcode.Text = string.Empty;
                    txtReenterBarcode.Text = string.Empty;
                    txtBarcode.SetBackgroundResource(Resource.Drawable.ErrorEditText);
                    errorBarcode.Visibility = ViewStates.Visible;
                    errorBarcode.Text = serialValidationResult.Data as String;
                }
                else if(serialValidationResult.Result == LNGControllerResult.ResultCode.MOVE_FORWARD)
                {
                    // Once a barcode passes and focus leaves, it is shown masked.
                    txtBarcode.TransformationMethod = PasswordTransformationMethod.Instance;
                }
            }
            else
            {
                txtBarcode.TransformationMethod = HideReturnsTransformationMethod.Instance;
            }
            
        }
        private void ProcessResult(LNGControllerResult response)
        {
            if (response.Result == LNGControllerResult.ResultCode.BIZ_ERROR)
            {
                // Every business error plays the error sound before the boxes are marked.
                CommonBase.playRumble(CommonBase.Sound.ERROR);

                // Owner must name a UIViewHolder member, or Enum.Parse throws. The parsed case
                // decides which box gets focus, the error look and the message.
                CustomerBlindAuditController.UIViewHolder uiError = (CustomerBlindAuditController.UIViewHolder)Enum.Parse(typeof(CustomerBlindAuditController.UIViewHolder), response.Owner);

                switch (uiError)
                {
                    // Keeps the typed text and marks only the first box.
                    case CustomerBlindAuditController.UIViewHolder.V1_GEN5_MANUAL_BARCODE:
                        txtBarcode.RequestFocus();
                        txtBarcode.SetBackgroundResource(Resource.Drawable.ErrorEditText);
                        errorBarcode.Text = response.Data as String;
                        errorBarcode.Visibility = ViewStates.Visible;
                        break;
                    // Marks only the re-enter box and shows its own message there.
                    case CustomerBlindAuditController.UIViewHolder.V1_GEN5_ENTER_CYLINDER_AGAIN:
                        txtReenterBarcode.RequestFocus();
                        txtReenterBarcode.SetBackgroundResource(Resource.Drawable.ErrorEditText);
                        errorReenterBarCode.Text = response.Data as String;
                        errorReenterBarCode.Visibility = ViewStates.Visible;
                        break;
                    // Clears and marks both boxes, with the message under the first box. Each text
                    // is cleared before its background is set, so TextChanged cannot undo the
                    // error look.
                    case CustomerBlindAuditController.UIViewHolder.V1_GEN5_BARCODE_INVALID:
                        txtBarcode.RequestFocus();
                        txtBarcode.Text = String.Empty;
                        txtBarcode.SetBackgroundResource(Resource.Drawable.ErrorEditText);
                        txtReenterBarcode.Text = String.Empty;
                        txtReenterBarcode.SetBackgroundResource(Resource.Drawable.ErrorEditText);
                        errorBarcode.Text = response.Data as String;
                        errorBarcode.Visibility = ViewStates.Visible;
                        break;
                    // Any other owner gets the same handling as an invalid barcode.
                    default:
                        txtBarcode.RequestFocus();
                        txtBarcode.Text = String.Empty;
                        txtReenterBarcode.Text = String.Empty;
                        txtBarcode.SetBackgroundResource(Resource.Drawable.ErrorEditText);
                        txtReenterBarcode.SetBackgroundResource(Resource.Drawable.ErrorEditText);
                        errorBarcode.Visibility = ViewStates.Visible;
                        errorBarcode.Text = response.Data as String;
                        break;
                }
            }
            else if(response.Result == LNGControllerResult.ResultCode.MOVE_FORWARD)
            {

                // Passes the keyed barcode to DisplayData with fixed values for the other
                // arguments, then closes the dialog.
                activity.DisplayData(txtBarcode.Text, "UNKNOWN", string.Empty, "1",0);
                Finish(null);
            }
        }
    }
}
