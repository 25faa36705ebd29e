/*
 * Builds the screen for replying to an existing memo, with the memo description, a phrase spinner,
 * a reply text box and an actioned checkbox. OnCreate asks the shared controller for the Load
 * event and fills the fields from its dictionary. LoadSpinner then sets the preset phrase, and
 * that selection already triggers the phrase handler, which appends controller text to the reply.
 * The selectedMemoPhrase and loadCount fields carry state between handler calls and go back to the
 * controller on phrase choice, submit and back. The screen closes only through Finish: with Finish
 * after a submit and Back after going back.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "Draravo.LiMA_NG.Droid", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TripMemoReply : LNGActivity
    {
        /// <summary>
        /// The events of this screen, as the trip controller's memo reply takes them.
        /// </summary>
        private static class TripMemoReplyController
        {
            public enum UserEvent
            {
                Load = (int)ViewManager.RESPONSE_CODE.DATA_LOADED,
                OnSubmit = (int)ViewManager.RESPONSE_CODE.ON_SUBMIT_CLICKED,
                OnSelectMemo = (int)AndroidBindingManager.RESPONSE_CODE.ITEM_SELECTED,
                onBack = (int)AndroidBindingManager.RESPONSE_CODE.BACK_PRESSED
            }
        }

        Spinner MemoPhraseSpinner;
        EditText MemoReplyText;
        CheckBox chkActioned;
        TextView errMsgMemoText;
        /// <summary>
        /// Display text of the last chosen phrase, updated on every spinner selection and sent on
        /// submit and back.
        /// </summary>
        string selectedMemoPhrase = string.Empty;
        /// <summary>
        /// The memo object from the Load event, handed back as is on submit and back.
        /// </summary>
        Memo memo;
        List<string> lstMemoPhrase = new List<string>();

        /// <summary>
        /// Counter passed to the controller on each phrase choice; this screen only stores the
        /// value the controller returns.
        /// </summary>
        int loadCount;
        protected async override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.activity_trip_memo_reply);

                InitializeBurgerMenu(Draravo.LiMA_NG.Droid.Resource.Id.custom_topbar, Draravo.LiMA_NG.Droid.Resource.Id.btn_trip_menu, Draravo.LiMA_NG.Droid.Resource.Id.back_button_layout);

                TextView tvMemoDescription = FindViewById<TextView>(Resource.Id.tvMemoDescription);
                errMsgMemoText = FindViewById<TextView>(Resource.Id.errMsgMemoText);

                chkActioned = FindViewById<CheckBox>(Resource.Id.chkActioned);

                MemoPhraseSpinner = FindViewById<Spinner>(Resource.Id.memoPhraseSpinner);
                MemoPhraseSpinner.ItemSelected += MemoPhrasespinner_ItemSelected;

                MemoReplyText = FindViewById<EditText>(Resource.Id.MemoReplyText);
                MemoReplyText.Click += MemoReplyText_Click;

                MemoReplyText.TextChanged += MemoReplyText_TextChanged;

                Button btnSubmit = FindViewById<Button>(Resource.Id.BtnSubmit);
                btnSubmit.Click += BtnSubmit_Click;


                // Only an OK result fills the screen; any other result leaves the fields empty and
                // the spinner without an adapter.
                LNGControllerResult result = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.MemoReply, (int)TripMemoReplyController.UserEvent.Load, null);
                if (result.Result == LNGControllerResult.ResultCode.OK)
                {
                    Dictionary<string, object> data = result.Data as Dictionary<string, object>;
                    memo = data["memo"] as Memo;
                    tvMemoDescription.Text = data["tvMemoDescription"] as string;
                    // Setting the text fires MemoReplyText_TextChanged, which is already attached,
                    // so the loaded reply is length-checked once.
                    MemoReplyText.Text = data["MemoReplyText"] as string;
                    chkActioned.Checked = Convert.ToBoolean(data["ChkActioned"]);
                    // Must come after the reply text is set, because the selection made here fires
                    // the phrase handler, which appends to that text.
                    LoadSpinner(data["lstMemoPhrase"] as List<string>, Convert.ToInt32(data["selectedMemoPhraseIndex"]));
                }

            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        /// <summary>
        /// Validates with OnSubmit true, and a validation result only fills the error label.
        /// Otherwise the same dictionary is extended with the memo, the checkbox state and the last
        /// phrase, then sent as OnSubmit, so the controller receives the text it just validated.
        /// </summary>
        async void BtnSubmit_Click(object sender, EventArgs e)
        {
            Dictionary<string, object> dctValues = new Dictionary<string, object>
            {
                { "MemoReplyText", MemoReplyText.Text},
                {"OnSubmit", true }
                    };
            LNGControllerResult result = GetController().ValidateUserInput((int)TripDeliveryController.TripViews.MemoReply, dctValues);
            if (result.Result == LNGControllerResult.ResultCode.Validation)
            {
                Dictionary<string, object> data = result.Data as Dictionary<string, object>;
                errMsgMemoText.Text = data["errMsgMemoText"] as string;
            }
            else
            {
                dctValues.Add("memo", memo);
                dctValues.Add("ChkActioned", chkActioned.Checked);
                dctValues.Add("selectedMemoPhrase", selectedMemoPhrase);
                result = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.MemoReply, (int)TripMemoReplyController.UserEvent.OnSubmit, dctValues);
                ProcessResult(result);
            }

        }

        /// <summary>
        /// Only Completed closes the screen; any other result leaves it open with no message.
        /// </summary>
        void ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.Completed)
            {
                Finish(actionResultCode.Finish, null);
            }
        }


        /// <summary>
        /// Runs on every text change, including text set by code. The controller answers OK with a
        /// flag rather than a validation result. When the flag is true, the error sound plays, a
        /// resource toast shows, the keyboard is hidden and the caret goes to the end. Setting
        /// FocusableInTouchMode true right after Focusable false makes the view focusable again in
        /// Android.
        /// </summary>
        void MemoReplyText_TextChanged(object sender, TextChangedEventArgs e)
        {
            Dictionary<string, object> dctValues = new Dictionary<string, object>
            {
                { "MemoReplyText", MemoReplyText.Text },
                {"OnSubmit", false }
            };
            LNGControllerResult result = GetController().ValidateUserInput((int)TripDeliveryController.TripViews.MemoReply, dctValues);
            if (result.Result == LNGControllerResult.ResultCode.OK)
            {
                Dictionary<string, object> data = result.Data as Dictionary<string, object>;
                Boolean exceeds = Convert.ToBoolean(data["MemoReplyTextExcedesLength"]);
                if (exceeds)
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    Android.Widget.Toast.MakeText(this, Resources.GetString(Resource.String.err_memo_phrase_characterLimit), ToastLength.Short).Show();
                    MemoReplyText.Focusable = false;
                    MemoReplyText.FocusableInTouchMode = true;
                    MemoReplyText.SetHorizontallyScrolling(false);
                    (GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager).HideSoftInputFromWindow(MemoReplyText.WindowToken, 0);
                    MemoReplyText.SetSelection(MemoReplyText.Text.Length);
                }
            }
        }

        /// <summary>
        /// Clears the error label, takes touch focus and runs the same non-submit check as typing.
        /// Here an over-long text only gets a toast, without the sound. The keyboard opens and the
        /// caret moves to the end in every case.
        /// </summary>
        void MemoReplyText_Click(object sender, EventArgs e)
        {
            // Clear out error Message 
            errMsgMemoText.Text = string.Empty;


            MemoReplyText.FocusableInTouchMode = true;
            MemoReplyText.RequestFocusFromTouch();

            Dictionary<string, object> dctValues = new Dictionary<string, object>
            {
                { "MemoReplyText", MemoReplyText.Text },
                {"OnSubmit", false }
            };
            LNGControllerResult result = GetController().ValidateUserInput((int)TripDeliveryController.TripViews.MemoReply, dctValues);
            if (result.Result == LNGControllerResult.ResultCode.OK)
            {
                Dictionary<string, object> data = result.Data as Dictionary<string, object>;
                Boolean exceeds = Convert.ToBoolean(data["MemoReplyTextExcedesLength"]);
                if (exceeds)
                {
                    Android.Widget.Toast.MakeText(this, Resources.GetString(Resource.String.err_memo_phrase_characterLimit), ToastLength.Short).Show();
                    MemoReplyText.Focusable = false;
                    MemoReplyText.FocusableInTouchMode = true;
                }

            }

            MemoReplyText.SetHorizontallyScrolling(false);
            LNGUIManager.Instance.ShowSoftKeyboard(MemoReplyText, false);
            MemoReplyText.SetSelection(MemoReplyText.Text.Length);

        }

        /// <summary>
        /// Reads the chosen phrase as display text from the spinner that raised the event and
        /// stores it for submit and back. Whatever the result, the screen keeps the controller's
        /// loadCount and appends its MemoReplyText value to the reply rather than replacing it. A
        /// validation result also toasts errMsgMemo and hides the keyboard.
        /// </summary>
        async void MemoPhrasespinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {

            Dictionary<string, object> dctValues = new Dictionary<string, object>();
            Spinner spinner = sender as Spinner;
            selectedMemoPhrase = Convert.ToString(spinner.GetItemAtPosition(spinner.SelectedItemPosition));
            dctValues.Add("selectedMemoPhrase", selectedMemoPhrase);
            dctValues.Add("MemoReplyText", MemoReplyText.Text);
            dctValues.Add("loadCount", loadCount);

            LNGControllerResult result = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.MemoReply, (int)TripMemoReplyController.UserEvent.OnSelectMemo, dctValues);
            Dictionary<string, object> data = result.Data as Dictionary<string, object>;
            if (result.Result == LNGControllerResult.ResultCode.Validation)
            {
                Android.Widget.Toast.MakeText(this, data["errMsgMemo"] as string, ToastLength.Short).Show();
                (GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager).HideSoftInputFromWindow(MemoReplyText.WindowToken, 0);
            }
            loadCount = Convert.ToInt32(data["loadCount"]);
            // Appending fires the text-change handler, so the length check runs on the combined
            // text. A null value adds nothing, as Convert.ToString turns null into an empty
            // string.
            MemoReplyText.Text += Convert.ToString(data["MemoReplyText"]);
        }

        /// <summary>
        /// The parameter shadows the lstMemoPhrase field, which this method leaves unchanged.
        /// </summary>
        private void LoadSpinner(List<string> lstMemoPhrase, int selectedMemoPhraseIndex)
        {
            var adapter = new SpinAdapter(this, Resource.Layout.spinner_dropdown_item, lstMemoPhrase);
            adapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
            MemoPhraseSpinner.Adapter = adapter;
            MemoPhraseSpinner.SetSelection(selectedMemoPhraseIndex);
        }

        /// <summary>
        /// Sends the phrase, reply text, checkbox and memo under the back event. Completed closes
        /// with Back at once; Fail shows a yes/no popup whose yes handler closes with Back.
        /// Exceptions are logged and the screen stays open.
        /// </summary>
        public async override void OnBackPressed()
        {
            try
            {

                Dictionary<string, object> dctValues = new Dictionary<string, object>();
                dctValues.Add("selectedMemoPhrase", selectedMemoPhrase);
                dctValues.Add("MemoReplyText", MemoReplyText.Text);
                dctValues.Add("ChkActioned", chkActioned.Checked);
                dctValues.Add("memo", memo);
                LNGControllerResult result = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.MemoReply, (int)TripMemoReplyController.UserEvent.onBack, dctValues);

                if (result.Result == LNGControllerResult.ResultCode.Completed)
                {
                    Finish(actionResultCode.Back, null);
                }
                else if (result.Result == LNGControllerResult.ResultCode.Fail)
                {
                    ShowPopupYesNo(Resource.String.err_do_u_want_to_save_memo, (s, e) =>
                    {
                        Finish(actionResultCode.Back, null);
                    }, null);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }
}
