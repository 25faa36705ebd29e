/*
 * Lets the user change a password through the change-password controller. OnCreate clears and
 * masks the three password fields and wires focus and click handlers. Leaving the new-password
 * field runs a validation of that field alone, and Submit validates all three entries locally
 * before sending them. Every controller answer goes through ProcessResult, including the one for
 * the back key. FinishWithResult leads to a toast and finishing; Decision or Warning leads to an
 * error sound and a popup.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Portrait only. Listing orientation and screen size changes keeps the activity from being
    /// recreated by those changes.
    /// </summary>
    [Activity(Label = "Draravo.LiMA_NG.Droid", MainLauncher = false, Icon = "@drawable/icon", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ChangePasswordActivity : LNGActivity
    {
        /// <summary>
        /// Hold the backgrounds the three fields have right after the layout is inflated.
        /// </summary>
        private Drawable currentPasswordField;
        private Drawable newPasswordField;
        private Drawable confirmPasswordField;

        /// <summary>
        /// Binds this override to the Java onBackPressed method. Back sends a Cancel event to the
        /// controller instead of closing directly, and ProcessResult decides whether to finish.
        /// </summary>
        [Android.Runtime.Register("onBackPressed", "()V", "GetOnBackPressedHandler")]
        public async override void OnBackPressed()
        {
            var result = await GetController().ProcessUserEvent((int)Controllers.ChangePasswordController.Views.ChangePassword, (int)Controllers.ChangePasswordController.UserEvents.Cancel, null);
            ProcessResult(result);
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ChangePasswordScreen);

                // Each variable declared on this line is captured by the focus handlers below.
                EditText etNewPassword = FindViewById<EditText>(Resource.Id.txtNewPassword),
                    etConfirmPassword = FindViewById<EditText>(Resource.Id.txtCNewPassword),
                    etCurrentPassword = FindViewById<EditText>(Resource.Id.txtCurrentpswd);

                etNewPassword.Text = string.Empty;
                etConfirmPassword.Text = string.Empty;
                etCurrentPassword.Text = string.Empty;
                // Focus starts in the current-password field, so it is the first to be filled in.
                etCurrentPassword.RequestFocus();

                HidePassword(etNewPassword);
                HidePassword(etConfirmPassword);
                HidePassword(etCurrentPassword);

                currentPasswordField = etCurrentPassword.Background;
                newPasswordField = etNewPassword.Background;
                confirmPasswordField = etConfirmPassword.Background;

                // Every focus change, gained or lost, re-applies masking. Only losing focus
                // triggers validation of the new password.
                etNewPassword.FocusChange += (object sender, View.FocusChangeEventArgs e) =>
                {
                    TransformPasswordToHiddenForm(etNewPassword);
                    if (!e.HasFocus)
                    {
                        ValidatePasswordOnFocusChange(etNewPassword);
                    }
                };

                etConfirmPassword.FocusChange += (object sender, View.FocusChangeEventArgs e) =>
                {
                    TransformPasswordToHiddenForm(etConfirmPassword);
                };
                etCurrentPassword.FocusChange += (object sender, View.FocusChangeEventArgs e) =>
                {
                    TransformPasswordToHiddenForm(etCurrentPassword);
                };

                Button btnSubmit = FindViewById<Button>(Resource.Id.btnConfirmPage),
                    btnGoBack = FindViewById<Button>(Resource.Id.btnNavigatePasswordPage);
                // Go back finishes straight to Login without asking the controller, unlike the
                // hardware back key.
                btnGoBack.Click += (a, b) =>
                {
                    Finish(ProcessFlowConstants.actionResultCode.Login, null);
                };
                btnSubmit.Click += OnChangePasswordClick;
            }
            catch (System.Exception ex)
            {
                // Setup failures are only logged; no popup is shown.
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private void TransformPasswordToHiddenForm(EditText passwordField)
        {
            passwordField.TransformationMethod = PasswordTransformationMethod.Instance;
        }

        /// <summary>
        /// Validate the new password entry from user on focus change
        /// </summary>
        /// <param name="passwordField">Password field entry</param>
        private void ValidatePasswordOnFocusChange(EditText passwordField)
        {
            // The field's text goes in the first slot of the pack and the other two slots are
            // empty, under the ValidatePasswordEntry view.
            Draravo.LiMA_NG.Controllers.ChangePasswordPack changePasswordPack = new Draravo.LiMA_NG.Controllers.ChangePasswordPack(passwordField.Text, string.Empty, string.Empty);
            LNGControllerResult result = GetController().ValidateUserInput((int)Controllers.ChangePasswordController.Views.ValidatePasswordEntry, changePasswordPack);
            if (result.Result != LNGControllerResult.ResultCode.Ok)
            {
                ProcessResult(result);
            }
        }

        /// <summary>
        /// Hide password entry
        /// </summary>
        /// <param name="control">Edit text field for password</param>
        private static void HidePassword(EditText control)
        {
            // Puts the hiddenIcon drawable at the end of the field and attaches an
            // OnDrawableTouchListener.
            control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.hiddenIcon, 0);
            control.SetOnTouchListener(new OnDrawableTouchListener());
        }

        private async void OnChangePasswordClick(object sender, System.EventArgs e)
        {
            // The fields are looked up again by id, not taken from the locals in OnCreate.
            EditText currentUserPassword = FindViewById<EditText>(Resource.Id.txtCurrentpswd),
                    userNewPassword = FindViewById<EditText>(Resource.Id.txtNewPassword),
                    confirmNewPassword = FindViewById<EditText>(Resource.Id.txtCNewPassword);
            // If the confirmation field has focus, clearing it fires its FocusChange handler,
            // which masks its text.
            confirmNewPassword.ClearFocus();

            // The pack holds current, new and confirmation passwords in that order.
            Draravo.LiMA_NG.Controllers.ChangePasswordPack changePasswordPack = new Draravo.LiMA_NG.Controllers.ChangePasswordPack(currentUserPassword.Text, userNewPassword.Text, confirmNewPassword.Text);

            LNGControllerResult result = GetController().ValidateUserInput((int)Controllers.ChangePasswordController.Views.ChangePassword, changePasswordPack);

            // The update is sent only when local validation gives Ok; any other result goes
            // straight to ProcessResult.
            if (result.Result == LNGControllerResult.ResultCode.Ok)
            {
                result = await GetController().ProcessUserEvent((int)Controllers.ChangePasswordController.Views.ChangePassword, (int)Controllers.ChangePasswordController.UserEvents.Submit, changePasswordPack);

                ProcessResult(result);
            }
            else
            {
                ProcessResult(result);
            }
        }

        /// <summary>
        /// FinishWithResult needs Data to be an actionResultCode, whatever the owner. Decision and
        /// Warning act the same way, and as string gives null for non-string data. Any other code,
        /// Ok included, changes nothing on screen.
        /// </summary>
        private void ProcessResult(LNGControllerResult result)
        {
            switch (result.Result)
            {
                case LNGControllerResult.ResultCode.FinishWithResult:
                    // The owner names the event that finished the flow: Submit toasts success,
                    // Cancel toasts not updated, and any other owner finishes without a toast.
                    if (result.Owner == "Submit")
                    {
                        Toast.MakeText(this, LNGResourceManager.Instance.GetString("UpdatePasswordMsg"), ToastLength.Long).Show();
                    }
                    else if (result.Owner == "Cancel")
                    {
                        Toast.MakeText(this, LNGResourceManager.Instance.GetString("PasswordNotUpdated"), ToastLength.Long).Show();
                    }

                    Finish((ProcessFlowConstants.actionResultCode)result.Data, null);
                    break;

                case LNGControllerResult.ResultCode.Decision:
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    ShowPopupOk(result.Data as string, null);
                    break;

                case LNGControllerResult.ResultCode.Warning:
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    ShowPopupOk(result.Data as string, null);
                    break;

                default:
                    break;
            }
        }
    }
}
