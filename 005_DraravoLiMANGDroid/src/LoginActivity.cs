/*
 * Runs the login screen: it pre-fills the last user's ID and plant, loads the language list from
 * the controller, and on login validates the input, sends it to the controller as a login event,
 * and finishes with a result code for the caller. Controller answers that are not plain success
 * become yes/no or OK dialogs, and each answer goes back to the controller until a final result
 * ends the activity. While resumed, the activity shows the controller's progress messages in a
 * single progress dialog. A separate touch listener shows or masks the password when its trailing
 * eye icon is tapped.
 */
#region using directives

using Android.App;
using Android.Content;
using Android.Content.PM;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Controllers;
using Draravo.LiMA_NG.Integration.Communication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Text.Method;
using Android.Text;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views.InputMethods;
using static Android.Widget.AdapterView;
using Android.Graphics;
using Android.Util;
using Java.Util;
using static Android.Support.Design.Widget.TabLayout;

#endregion using directives

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Name = "com.draravo.limang.LoginActivity", Label = "Login", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Icon = "@drawable/icon", WindowSoftInputMode = SoftInput.StateAlwaysVisible, ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginActivity : LNGActivity
    {
        /// <summary>
        /// Back works like the cancel button: the activity finishes with a Canceled result and no
        /// data.
        /// </summary>
        public override void OnBackPressed()
        {
            Finish(ProcessFlowConstants.actionResultCode.Canceled, null);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.backmenu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // Switch-user bypasses the Finish(actionResultCode, data) overload and sets raw
                // result code 6 directly, so the caller must check for that code itself.
                if (item.ItemId == Resource.Id.action_switchUser)
                {
                    SetResult((Result)6);
                    Finish();
                    return true;
                }
                else
                {
                    // Any other menu item only shows a toast with its title and then falls through
                    // to the base handler.
                    Toast.MakeText(this, string.Format(Resources.GetString(Resource.String.action_didPressMenuItem), item.TitleFormatted), ToastLength.Short).Show();
                }
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }            
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Loaded from the app assets when the activity object is constructed, before OnCreate
        /// runs; it is used as the title typeface.
        /// </summary>
        Android.Graphics.Typeface customFontTypeMed = Android.Graphics.Typeface.CreateFromAsset(
            
        Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");

        /// <summary>
        /// The three fields keep each input's original background, which OnTextChange_Click puts
        /// back after an error highlight.
        /// </summary>
        Drawable userNmSt;
        Drawable userPdSt;
        Drawable plantIdBackground;
       
        EditText etUserID;
        EditText etPassword;
        EditText etPlantID;
        Spinner spinner;
        AlertDialog dialog;
        ProgressDialog progressDialog;

        /// <summary>
        /// Async void: an exception after the await, such as a missing key in the language data, is
        /// caught by this method's own try block and only logged.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            try
            {
                // The handler accepts a server certificate only when there are no SSL policy
                // errors. It is added with += each time an instance is created.
                ServicePointManager.ServerCertificateValidationCallback += delegate (object sender, X509Certificate cert,
                    X509Chain chain, SslPolicyErrors sslPolicyErrors)
                {
                    return sslPolicyErrors == SslPolicyErrors.None;
                };

                base.OnCreate(bundle);
                SetContentView(Resource.Layout.Login_View);

                var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                SetActionBar(toolbar);
                ActionBar.SetDisplayShowTitleEnabled(false);

                Window.SetSoftInputMode(SoftInput.AdjustResize);

                var decorView = Window.DecorView;
                decorView.SystemUiVisibility = StatusBarVisibility.Hidden;

                var buttonLogin = FindViewById<Button>(Resource.Id.buttonLogin);
                var buttonCancel = FindViewById<Button>(Resource.Id.buttonCancel);
                var tc = FindViewById<TextView>(Resource.Id.titleTc);

                etUserID = FindViewById<EditText>(Resource.Id.usernameInput);
                etPassword = FindViewById<EditText>(Resource.Id.passwordInput);
                etPlantID = FindViewById<EditText>(Resource.Id.plantidInput);
                this.spinner = FindViewById<Spinner>(Resource.Id.spinner1);

                userNmSt = etUserID.Background;
                userPdSt = etPassword.Background;
                plantIdBackground = etPlantID.Background;

                etPassword.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.ic_visibility_grey_700_36dp, 0);
                etPassword.SetOnTouchListener(new OnDrawableTouchListener());

                // Pre-filling runs before SetFocusOnUserLogin, so focus goes to the first field
                // still empty. Both run before the TextChanged handlers are attached, so
                // pre-filling does not trigger the uppercase and error-reset logic.
                SetLastSucessfulLoggedInUserDetails(etUserID, etPassword, etPlantID);
                SetFocusOnUserLogin(etUserID, etPassword, etPlantID);

                // The spinner gets its adapter and saved selection here, before
                // Spinner_ItemSelected is subscribed below.
                await  PopulateLanguageSelection();

                // set cutest typerface
                tc.Typeface = customFontTypeMed;

                etUserID.TextChanged += OnTextChange_Click;
                etPassword.TextChanged += OnTextChange_Click;
                etPlantID.TextChanged += OnTextChange_Click;

                buttonLogin.Click += (s, e) => SafeOnClick(LoginButton_Click, s, e);
                this.spinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(Spinner_ItemSelected);

                // DB Logout Implementation
                var buttonLogout = FindViewById<Button>(Resource.Id.buttonCancel);
                buttonLogout.Click += (s, e) => {
                    Finish(ProcessFlowConstants.actionResultCode.Canceled, null);
                };
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        private async Task PopulateLanguageSelection()
        {
            // The controller returns an untyped value that is cast to a dictionary task.
            // "Languages" must hold a List<string> and "LastSelectedLanguge" an int index into it;
            // a missing key or wrong type throws into OnCreate's catch.
            var ret = await (Task<Dictionary<string, object>>)GetController().GetInteractionData(null, 0, 0);

            // data used to populate lang list and select current env
            var languages = (List<string>)ret["Languages"];

            var spinAdapter = new SpinAdapter(this, Resource.Layout.SpinData, languages);

            spinAdapter.SetDropDownViewResource(Resource.Layout.SpinData);
            this.spinner.Adapter = spinAdapter;

            //set previously selected language
            this.spinner.SetSelection((int) ret["LastSelectedLanguge"]);
        }

        /// <summary>
        /// Stores the user ID, password and plant ID text under the keys "userid", "password" and
        /// "plantid"; OnRestoreInstanceState reads them back.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle savedInstanceState)
        {
            try
            {
                base.OnSaveInstanceState(savedInstanceState);

                EditText etUserID = FindViewById<EditText>(Resource.Id.usernameInput);
                EditText etPassword = FindViewById<EditText>(Resource.Id.passwordInput);
                EditText etPlantID = FindViewById<EditText>(Resource.Id.plantidInput);

                savedInstanceState.PutString("userid", etUserID.Text);
                savedInstanceState.PutString("password", etPassword.Text);
                savedInstanceState.PutString("plantid", etPlantID.Text);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            try
            {
                base.OnRestoreInstanceState(savedInstanceState);

                EditText etUserID = FindViewById<EditText>(Resource.Id.usernameInput);
                EditText etPassword = FindViewById<EditText>(Resource.Id.passwordInput);
                EditText etPlantID = FindViewById<EditText>(Resource.Id.plantidInput);
                
                // Restore UI state from the savedInstanceState.
                string username = savedInstanceState.GetString("userid");
                string password = savedInstanceState.GetString("password");
                string plantid = savedInstanceState.GetString("plantid");
                // "ErrMsg" is read, but the value is never applied to the view.
                string errmsg = savedInstanceState.GetString("ErrMsg");

                etUserID.Text = username;
                etPassword.Text = password;
                etPlantID.Text = plantid;
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnPause means progress events reach this activity
        /// only while it is in the foreground. Hiding on resume clears any dialog left from before
        /// the pause.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            GetController().OnProgressUpdate += this.LoginActivity_OnProgressUpdate;
            HideProgressBar(this.progressDialog);
        }
        
        protected override void OnPause()
        {
            base.OnPause();

            GetController().OnProgressUpdate -= this.LoginActivity_OnProgressUpdate;
        }

        /// <summary>
        /// Controller events can come from any thread, so all dialog work is posted to the UI
        /// thread. If no dialog exists, any update creates one with its text. Once one exists,
        /// empty text hides it and clears the field so the next update creates a new dialog; other
        /// text only changes the message.
        /// </summary>
        private void LoginActivity_OnProgressUpdate(object sender, EventArgs e)
        {
            this.RunOnUiThread(() =>
            {
                //shows/updates progress bar for login activites, root for all process flow controller progress bars
                if (this.progressDialog == null)
                {
                    this.ShowProgressBar(ref this.progressDialog, (e as ProgressUpdateEventArgs).Data as string);
                    return;
                }

                var popupText = (e as ProgressUpdateEventArgs).Data as string;
                if (string.IsNullOrEmpty(popupText))
                {
                    this.HideProgressBar(this.progressDialog);
                    this.progressDialog = null;
                    return;
                }
                else
                {
                    progressDialog.SetMessage((e as ProgressUpdateEventArgs).Data as string);
                }
            });
            return;
        }

        private async Task LoginButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Both the language label and the plant ID are upper-cased before they are packed
                // with the user ID and password.
                string appLanguage = spinner.SelectedItem.ToString().ToUpper();
                UserCredentialsPack ucpack = new UserCredentialsPack(etUserID.Text, etPassword.Text, etPlantID.Text.ToUpper(), appLanguage, false);

                LNGControllerResult result = GetController().ValidateUserInput((int)LoginController.Views.Login, ucpack);
                
                // From ValidateUserInput, Ignore means the input passed and the login event can be
                // sent. From the login event, Ignore means success. Any other result from either
                // step goes to ProcessResult.
                if (result.Result == LNGControllerResult.ResultCode.Ignore)
                {
                    result = await GetController().ProcessUserEvent((int)LoginController.Views.Login, (int)LoginController.UserEvents.Login, ucpack);

                    // If user logged in correctly, then show the password reset prompt if needed
                    if (result.Result == LNGControllerResult.ResultCode.Ignore)
                    {
                        //check for password notify
                        string pwdmessage = Communicator.Instance.ShowPasswordWarningMessage();

                        if(!string.IsNullOrEmpty(pwdmessage))
                        {
                            ShowPopupOk(pwdmessage, (s, ev) => 
                            {
                                Finish(ProcessFlowConstants.actionResultCode.Ok, null);
                            });

                            return;
                        }                  
                        else
                        {
                            Finish(ProcessFlowConstants.actionResultCode.Ok, null);
                            return;
                        }
                    }
                }

                await ProcessResult(result);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception while user login");
                // Any failure during login is shown to the user as a popup with the exception type
                // and message; the activity stays open.
                ShowPopupOk("Exception [" + ex.GetType() + "] with message [" + ex.Message + "]", null);
            }
        }

        /// <summary>
        /// Turns a controller result into UI and can loop. Each dialog answer is sent back as a new
        /// user event, with result.Owner as its data, and the returned result is processed again. A
        /// chain of prompts therefore continues until a result closes the activity or is handed to
        /// ProcessControllerResult.
        /// </summary>
        private async Task ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.ActionYesNo)
            {
                // popup is declared and set to null first so the button lambdas can capture the
                // variable and dismiss the dialog that ShowPopupYesNo returns.
                AlertDialog popup = null;
                popup = ShowPopupYesNo(result.Data as string,
                    async (s, e) =>
                    {
                        DismissDialog(popup);

                        LNGControllerResult answerResult = await GetController().ProcessUserEvent((int)LoginController.Views.Login, (int)LoginController.UserEvents.AnswerYes, result.Owner);
                        await this.ProcessResult(answerResult);
                    },
                    async (s, e) =>
                    {
                        DismissDialog(popup);

                        LNGControllerResult answerResult = await GetController().ProcessUserEvent((int)LoginController.Views.Login, (int)LoginController.UserEvents.AnswerNo, result.Owner);
                        await this.ProcessResult(answerResult);
                    }
                );
            }
            else if (result.Result == LNGControllerResult.ResultCode.ActionPopup)
            {
                AlertDialog popup = null;
                popup = ShowPopupOk(result.Data as string,
                    async (s, e) =>
                    {
                        DismissDialog(popup);

                        LNGControllerResult answerResult = await GetController().ProcessUserEvent((int)LoginController.Views.Login, (int)LoginController.UserEvents.AnswerOK, result.Owner);
                        await this.ProcessResult(answerResult);
                    }
                );
            }
            else if (result.Result == LNGControllerResult.ResultCode.ActionReturn)
            {

                // For ActionReturn, Data must be a boxed actionResultCode, which becomes the
                // activity's result.
                Finish((ProcessFlowConstants.actionResultCode)result.Data, null);
            }
            else if (result.Result == LNGControllerResult.ResultCode.ActionFinishAndRemoveTask
                && result.Owner == "FinishAndRemoveTask")
            {
                // Only closes when Owner is exactly "FinishAndRemoveTask"; otherwise this result
                // code falls to ProcessControllerResult.
                Finish(ProcessFlowConstants.actionResultCode.Canceled, null);
            }
            else
            {
                this.ProcessControllerResult(result);
            }
        }

        //This sits in the TextChanged event of any input box, which has several, but should be a catch-all
        private void OnTextChange_Click(object sender, TextChangedEventArgs e)
        {
            EditText etUserID = FindViewById<EditText>(Resource.Id.usernameInput);
            EditText etPassword = FindViewById<EditText>(Resource.Id.passwordInput);

            EditText etPlantID = FindViewById<EditText>(Resource.Id.plantidInput);
            if (!string.IsNullOrEmpty(etUserID.Text))
            {
                //force the user login ID to upper case
                if (etUserID.Text.Any(char.IsLower))
                {

                    etUserID.Text = etUserID.Text.ToUpper();
                }
                // Moves the cursor to the end, because replacing the text would otherwise leave it
                // out of place while the user types.
                etUserID.SetSelection(etUserID.Text.Length);
            }

            TextView loginErrorView = FindViewById<TextView>(Resource.Id.loginErrorMsg);
            TextView assetErrorView = FindViewById<TextView>(Resource.Id.assetErrorMsg);
            TextView userIdView = FindViewById<TextView>(Resource.Id.useridvw);

            // Any edit clears and hides all three error views and restores the saved backgrounds,
            // so an error stays shown only until the next keystroke in any field.
            assetErrorView.Error = null;
            userIdView.Error = null;
            loginErrorView.Error = null;
            assetErrorView.Visibility = ViewStates.Gone;
            userIdView.Visibility = ViewStates.Gone;
            loginErrorView.Visibility = ViewStates.Gone;
            etUserID.SetBackgroundDrawable(userNmSt);
            etPassword.SetBackgroundDrawable(userPdSt);
            etPlantID.SetBackgroundDrawable(plantIdBackground);
           
        }
       
        /// <summary>
        /// Focuses the first empty field in the order user ID, password, plant ID; if all three are
        /// filled, focus is not changed.
        /// </summary>
        void SetFocusOnUserLogin(EditText etUserID, EditText etPassword, EditText etPlantID)
        {
            if (string.IsNullOrEmpty(etUserID.Text))
            {
                etUserID.RequestFocus();
            }
            else if (string.IsNullOrEmpty(etPassword.Text))
            {
                etPassword.RequestFocus();
            }
            else if (string.IsNullOrEmpty(etPlantID.Text))
            {
                etPlantID.RequestFocus();
            }
        }

        /// <summary>
        /// Only the user ID and plant ID come from the stored current user; the password field is
        /// left for the user to type.
        /// </summary>
        void SetLastSucessfulLoggedInUserDetails(EditText etUserID, EditText etPassword, EditText etPlantID)
        {
            UserDecriptor userDetails = ConfigurationController.CurrentUser;

            etUserID.Text = userDetails.userId;
            etPlantID.Text = userDetails.plantId;
        }

        /// <summary>
        /// boilerplate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {

            // The login view's context maps each language label shown in the spinner to the key
            // sent to the controller and used as the locale.
            var libsContext = this.GetController().GetContext((int)LoginController.Views.Login) as Dictionary<string, string>;
            string selectedItem = Convert.ToString(spinner.GetItemAtPosition(e.Position));

            // Position 0 is never acted on, so choosing the first entry changes neither the
            // controller's language nor the locale. Any other label missing from the context
            // throws KeyNotFoundException.
            if (e.Position > 0)
            {
                string selectedKey = libsContext[selectedItem];
                this.GetController().ProcessUserEvent((int)LoginController.Views.Login, (int)LoginController.UserEvents.SpinnerItemSelected, selectedKey);
                ChangeCultureForUser(selectedKey);
            }
        }

        /// <summary>
        /// Applies the language key as the locale of this activity's resources. If creating the
        /// locale or updating the configuration throws, the locale falls back to "en" and the error
        /// is logged.
        /// </summary>
        private void ChangeCultureForUser(string appLanguage)
        {
            Android.Content.Res.Resources resources = this.Resources;
            Android.Util.DisplayMetrics metrics = resources.DisplayMetrics;
            Android.Content.Res.Configuration config = resources.Configuration;
            try
            {
                config.SetLocale(new Java.Util.Locale(appLanguage));
                resources.UpdateConfiguration(config, metrics);
            }
            catch (Exception e)
            {
                config.SetLocale(new Java.Util.Locale("en"));
                resources.UpdateConfiguration(config, metrics);
                NGLog.Logger().Error(e, "Not able to set NGUser Language");
            }
        }
    }

    /// <summary>
    /// Makes the trailing icon of an EditText a show/hide switch for the password; LoginActivity
    /// attaches it to the password field.
    /// </summary>
    public class OnDrawableTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        public bool OnTouch(View v, MotionEvent e)
        {
            if ((v is EditText) && e.Action == MotionEventActions.Up)
            {
                EditText editText = (EditText)v;
                // Index 2 of the compound drawables is the end icon. Only taps whose raw X lands
                // in a strip as wide as the icon at the view's right edge count. Example: Right
                // 600 and icon width 72 means RawX must be at least 528.
                if (e.RawX >= (editText.Right - editText.GetCompoundDrawables()[2].Bounds.Width()))
                {
                    // A null transformation means the text is shown in plain form, so the tap
                    // masks it and shows the visibility icon. Otherwise the tap unmasks the text
                    // and shows the visibility-off icon; either way the cursor goes back to the
                    // end.
                    if (editText.TransformationMethod == null)
                    {
                        editText.TransformationMethod = PasswordTransformationMethod.Instance;
                        editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.ic_visibility_grey_700_36dp, 0);
                        editText.SetSelection(editText.Text.Length);
                    }
                    else
                    {
                        editText.TransformationMethod = null;
                        editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.ic_visibility_off_grey_700_36dp, 0);
                        editText.SetSelection(editText.Text.Length);
                    }
                    // Returning true consumes taps on the icon; every other touch returns false
                    // and is handled normally by the EditText.
                    return true;
                }
            }
            return false;
        }
    }
}
