/*
 * Builds a screen for writing a trip memo. The user picks a customer, a memo subject and a stock
 * phrase, and types or edits the memo text. OnCreate fetches everything from the shared controller
 * for the MemoCreate view, fills the three spinners and sets their starting positions from the
 * indices PopulateMemoData works out. Every later step (the length check while typing, the phrase
 * choice, submit and back) goes through that same controller under the MemoCreate view id. The
 * screen only reacts to the result codes and dictionary keys the controller hands back, and it
 * closes only through Finish with a result code the controller supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "Draravo.LiMA_NG.Droid", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TripMemoCreate : LNGActivity
    {
        /// <summary>
        /// The events of this screen, as the trip controller's memo creation takes them; 37 is the
        /// phrase choice.
        /// </summary>
        private static class TripMemoCreateController
        {
            public enum UserEvent
            {
                OnSelectMemoPhrase = 37,
                /// <summary>
                /// Reuses the shared back-pressed response code rather than a number of its own.
                /// </summary>
                onBack = (int)AndroidBindingManager.RESPONSE_CODE.BACK_PRESSED
            }
        }

        Spinner custListSpinner, memoSubjectSpinner, memoPhraseSpinner;
        TextView errMsgCustSpinner, errMsgMemoSubSpinner, errMsgMemoPhraseSpinner;
        EditText etMemoText;
        TextView errMsgMemoText;

        /// <summary>
        /// Both stay at -1 until ProcessInteractionData copies in the controller's values; they are
        /// passed back unchanged on submit.
        /// </summary>
        int memo_id = -1;
        int tripId = -1;

        List<Customer> lstCustomer = new List<Customer>();
        List<MemoSubject> lstMemoSubject = new List<MemoSubject>();
        List<MemoPhrase> lstMemoPhrase = new List<MemoPhrase>();
        /// <summary>
        /// Starting spinner positions, defaulting to 0. PopulateMemoData may set the customer and
        /// subject ones, to -1 when FindIndex finds no match. memoPhraseIndex is never assigned, so
        /// the phrase spinner starts at its first entry.
        /// </summary>
        int customerIndex, memoSubjectIndex, memoPhraseIndex;

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(Intent.Extras);

                SetContentView(Resource.Layout.activity_trip_memo_create);
                InitializeBurgerMenu(Draravo.LiMA_NG.Droid.Resource.Id.custom_topbar,Draravo.LiMA_NG.Droid.Resource.Id.btn_trip_menu,Draravo.LiMA_NG.Droid.Resource.Id.back_button_layout);

                errMsgCustSpinner = FindViewById<TextView>(Resource.Id.errMsgCustSpinner);
                errMsgMemoSubSpinner = FindViewById<TextView>(Resource.Id.errMsgMemoSubSpinner);
                errMsgMemoPhraseSpinner = FindViewById<TextView>(Resource.Id.errMsgMemoPhraseSpinner);
                errMsgMemoText = FindViewById<TextView>(Resource.Id.errMsgMemoText);

                etMemoText = FindViewById<EditText>(Resource.Id.etMemoText);
                // The handlers are attached before the controller data arrives, so the memo text
                // set in ProcessInteractionData already fires the length check in
                // EtMemoText_TextChanged.
                etMemoText.TextChanged += EtMemoText_TextChanged;
                etMemoText.Click += EtMemoText_Click;

                Button btnSubmit = FindViewById<Button>(Resource.Id.BtnSubmit);
                btnSubmit.Click += BtnSubmit_Click;

                // Must run before the adapters are built, since the three lists stay empty until
                // ProcessInteractionData replaces them with the controller's lists.
                Dictionary<string, object> data = await (Task<Dictionary<string, object>>)GetController().GetInteractionData(null, (int)TripDeliveryController.TripViews.MemoCreate, 0);
                ProcessInteractionData(data);

                custListSpinner = FindViewById<Spinner>(Resource.Id.custListSpinner);
                // Any new customer choice clears the error label left by a failed submit.
                custListSpinner.ItemSelected += (s, e) => { Spinner_ItemSelected(errMsgCustSpinner); };

                // Each customer shows as its number and name joined by one space, so number 12 and
                // name A give "12 A"; the id stays the key that submit sends.
                var lstcust = lstCustomer.Select(x => new LNGSpinnerKeyValuePair(
                    x.id, String.Join(" ", x.number, x.name1) )).ToList();


                var lstMemoSub = lstMemoSubject.Select(x => new LNGSpinnerKeyValuePair(
                    x.id, x.memo_subject)).ToList();

                var lstMemoPhras = lstMemoPhrase.Select(x => new LNGSpinnerKeyValuePair(
                    x.id, x.memo_phrase)).ToList();


                custListSpinner.Adapter = GetSpinAdapter(Resource.Layout.spinner_dropdown_item, lstcust);
                // If the preselected customer id is not in the list, FindIndex leaves
                // customerIndex at -1, and the first customer is selected instead. With no preset
                // it stays at its default of 0.
                custListSpinner.SetSelection(Math.Max(customerIndex, 0));

                memoSubjectSpinner = FindViewById<Spinner>(Resource.Id.memoSubjectSpinner);
                memoSubjectSpinner.ItemSelected += (s, e) => { Spinner_ItemSelected(errMsgMemoSubSpinner); };

                memoSubjectSpinner.Adapter = GetSpinAdapter(Resource.Layout.spinner_dropdown_item, lstMemoSub);
                // Unlike the customer index, this one is passed exactly as PopulateMemoData left
                // it, including -1 when the preset subject is not in the list.
                memoSubjectSpinner.SetSelection(memoSubjectIndex);


                memoPhraseSpinner = FindViewById<Spinner>(Resource.Id.memoPhraseSpinner);
                // Unlike the other two spinners, this handler calls the controller, because a
                // phrase choice can rewrite the memo text.
                memoPhraseSpinner.ItemSelected += MemoPhrasespinner_ItemSelected;

                memoPhraseSpinner.Adapter = GetSpinAdapter(Resource.Layout.spinner_dropdown_item, lstMemoPhras);
                memoPhraseSpinner.SetSelection(memoPhraseIndex);
            }
            catch (Exception e)
            {
                // Any failure while loading, such as a missing dictionary key, is logged, and the
                // screen keeps whatever was set up before the failure.
                NGLog.Logger().Error(e, "Exception");
            }
        }

        /// <summary>
        /// The drop-down rows always use spinner_dropdown_item whatever layout is passed in; all
        /// three callers pass that same layout anyway.
        /// </summary>
        SpinnerWithKeyValueAdapter GetSpinAdapter(int spinDropLayout, List<LNGSpinnerKeyValuePair> lstAdapter)
        {
            var adapter = new SpinnerWithKeyValueAdapter(this, spinDropLayout, lstAdapter);
            adapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
            return adapter;
        }

        /// <summary>
        /// The five keys read by index must be present, or a KeyNotFoundException ends OnCreate.
        /// memoDescription and the presets read in PopulateMemoData are optional. A list of the
        /// wrong type becomes null through the as cast.
        /// </summary>
        void ProcessInteractionData(Dictionary<string, object> data)
        {
            memo_id = Convert.ToInt32(data["memo_id"]);
            tripId = Convert.ToInt32(data["tripId"]);
            lstCustomer = data["lstCustomer"] as List<Customer>;
            lstMemoSubject = data["lstMemoSubject"] as List<MemoSubject>;
            lstMemoPhrase = data["lstMemoPhrase"] as List<MemoPhrase>;
            if (data.ContainsKey("memoDescription"))
            {
                etMemoText.Text = data["memoDescription"] as string;
            }

            PopulateMemoData(data);
        }

        /// <summary>
        /// Makes the field editable by touch, opens the keyboard with the caret at the end, then
        /// runs the length check with the current error text. The controller's reply can replace
        /// the error label. On a validation result the toast is shown, touch focus is withdrawn and
        /// the keyboard is hidden.
        /// </summary>
        void EtMemoText_Click(object sender, EventArgs e)
        {
            etMemoText.FocusableInTouchMode = true;
            etMemoText.RequestFocusFromTouch();
            etMemoText.SetHorizontallyScrolling(false);

            LNGUIManager.Instance.ShowSoftKeyboard(etMemoText, false);
            etMemoText.SetSelection(etMemoText.Text.Length);

            Dictionary<string, object> dctValues = new Dictionary<string, object>
            {
                { "etMemoTextTextLength", etMemoText.Text.Length },
                { "errMsgMemoText" , errMsgMemoText.Text }
            };
            var result = GetController().ValidateUserInput((int)TripDeliveryController.TripViews.MemoCreate, dctValues);
            Dictionary<string, object> message = result.Data as Dictionary<string, object>;
            if (message.ContainsKey("errMsgMemoText"))
            {
                errMsgMemoText.Text = message["errMsgMemoText"] as string;
            }

            if (result.Result == LNGControllerResult.ResultCode.Validation)
            {
                ShowValidationErrorMessage(message["ExceedReplyMemoPhraseLimit"] as string);
                etMemoText.FocusableInTouchMode = false;
                (GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager).HideSoftInputFromWindow(etMemoText.WindowToken, 0);
            }

        }

        /// <summary>
        /// Shared by the click and text-change checks: it sounds the error tone, toasts the
        /// controller's message and parks the caret at the end. Focusable false only lasts if the
        /// caller does not re-enable touch focus afterwards, since in Android enabling touch focus
        /// also makes a view focusable.
        /// </summary>
        void ShowValidationErrorMessage(string message)
        {
            CommonBase.playRumble(CommonBase.Sound.Error);
            Android.Widget.Toast.MakeText(this, message, ToastLength.Short).Show();
            etMemoText.Focusable = false;
            etMemoText.SetSelection(etMemoText.Text.Length);
        }

        /// <summary>
        /// Runs on every edit, including text set by code, and sends only the length. On a
        /// validation result the message is shown, then touch focus and the keyboard are restored
        /// so the user can keep editing, for example to delete the extra characters.
        /// </summary>
        void EtMemoText_TextChanged(object sender, TextChangedEventArgs e)
        {
            Dictionary<string, object> dctValues = new Dictionary<string, object>
            {
                { "etMemoTextTextLength", etMemoText.Text.Length }
            };
            var result = GetController().ValidateUserInput((int)TripDeliveryController.TripViews.MemoCreate, dctValues);
            if (result.Result == LNGControllerResult.ResultCode.Validation)
            {
                Dictionary<string, object> errMessage = result.Data as Dictionary<string, object>;

                ShowValidationErrorMessage(errMessage["ExceedReplyMemoPhraseLimit"] as string);

                etMemoText.FocusableInTouchMode = true;
                LNGUIManager.Instance.ShowSoftKeyboard(etMemoText, false);
            }
        }

        /// <summary>
        /// Checks the selections and text first with SubmitValidation set. Only an OK result leads
        /// to the real submit under ON_SUBMIT_CLICKED, and the screen closes with the controller's
        /// result code only when that returns Completed.
        /// </summary>
        async void BtnSubmit_Click(object sender, EventArgs e)
        {

            // The stored key-value pairs are read back from each spinner's current position.
            LNGSpinnerKeyValuePair selectedCustomer = (LNGSpinnerKeyValuePair)custListSpinner.GetItemAtPosition(custListSpinner.SelectedItemPosition);
            LNGSpinnerKeyValuePair selectedMemoPhrase = (LNGSpinnerKeyValuePair)memoPhraseSpinner.GetItemAtPosition(memoPhraseSpinner.SelectedItemPosition);
            LNGSpinnerKeyValuePair selectedMemoSubject = (LNGSpinnerKeyValuePair)memoSubjectSpinner.GetItemAtPosition(memoSubjectSpinner.SelectedItemPosition);

            Dictionary<string, object> dctValues = new Dictionary<string, object> {
                { "SubmitValidation", "T"},
                { "selectedCustName", selectedCustomer.GetName()},
                {"selectedMemoSubject",selectedMemoSubject.GetName()},
                { "etMemoText", etMemoText.Text },
       };

            LNGControllerResult result = GetController().ValidateUserInput((int)TripDeliveryController.TripViews.MemoCreate, dctValues);
            if (result.Result == LNGControllerResult.ResultCode.OK)
            {
                // The validation payload is cleared and refilled with the full set of submit
                // values.
                dctValues.Clear();
                dctValues.Add("memo_id", memo_id);
                dctValues.Add("tripId", tripId);
                dctValues.Add("selectedCustName", selectedCustomer.GetName());
                dctValues.Add("CustomerId", selectedCustomer.GetId());
                dctValues.Add("selectedMemoSubject", selectedMemoSubject.GetName());
                dctValues.Add("MemoSubjectId", selectedMemoSubject.GetId());
                // The phrase pair uses null-conditional access, so a missing phrase selection is
                // sent as null. Customer and subject are read directly.
                dctValues.Add("selectedMemoPhrase", selectedMemoPhrase?.GetName());
                dctValues.Add("MemoPharseId", selectedMemoPhrase?.GetId());
                dctValues.Add("etMemoText", etMemoText.Text);

                result = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.MemoCreate, (int)ViewManager.RESPONSE_CODE.ON_SUBMIT_CLICKED, (object)dctValues);

                if (result.Result == LNGControllerResult.ResultCode.Completed)
                {
                    Finish((ProcessFlowConstants.actionResultCode)Convert.ToInt32(result.Data), null);
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Validation)
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                // result.Owner names the error label to fill; an owner not listed here only plays
                // the error sound.
                if (result.Owner == "errMsgCustSpinner")
                {
                    errMsgCustSpinner.Text = result.Data as string;
                }
                else if (result.Owner == "errMsgMemoSubSpinner")
                {
                    errMsgMemoSubSpinner.Text = result.Data as string;
                }
                else if (result.Owner == "errMsgMemoText")
                {
                    errMsgMemoText.Text = result.Data as string;
                }
            }
        }

        /// <summary>
        /// Clears a leftover error label when the user picks a new entry; labels that are already
        /// empty are left alone.
        /// </summary>
        void Spinner_ItemSelected(TextView errMsgTextView)
        {
            if (!string.IsNullOrEmpty(errMsgTextView.Text))
            {
                errMsgTextView.Text = string.Empty;
            }
        }

        /// <summary>
        /// Sends the phrase and subject as display text, plus the memo text and both error labels,
        /// under the phrase-choice event. The keys present in the controller's reply alone decide
        /// the updates: error keys clear their labels, and an etMemoText key replaces the memo
        /// text, which fires the length check again. Android reports the initial SetSelection as a
        /// selection too, so this also runs once during loading.
        /// </summary>
        async void MemoPhrasespinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Dictionary<string, object> dctValues = new Dictionary<string, object>
            {
                { "errMsgMemoPhraseSpinner", errMsgMemoPhraseSpinner.Text},
                { "selectedMemoPhrase", Convert.ToString(memoPhraseSpinner.GetItemAtPosition(memoPhraseSpinner.SelectedItemPosition))},
                { "etMemoText" , etMemoText.Text},
                { "errMsgMemoText", errMsgMemoText.Text},
                { "selectedMemoSubject", Convert.ToString(memoSubjectSpinner.GetItemAtPosition(memoSubjectSpinner.SelectedItemPosition))}
            };

            var result = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.MemoCreate, (int)TripMemoCreateController.UserEvent.OnSelectMemoPhrase, dctValues);

            Dictionary<string, object> message = result.Data as Dictionary<string, object>;

            if (message.ContainsKey("errMsgMemoPhraseSpinner"))
            {
                errMsgMemoPhraseSpinner.Text = string.Empty;
            }
            if (message.ContainsKey("etMemoTextSetSelection"))
            {
                etMemoText.SetSelection(etMemoText.Text.Length);
            }
            if (message.ContainsKey("errMsgMemoText"))
            {
                errMsgMemoText.Text = string.Empty;
            }
            if (message.ContainsKey("etMemoText"))
            {
                etMemoText.Text = message["etMemoText"] as string;
                etMemoText.Focusable = false;
            }
            // A validation result adds the sound and an errMessage toast after the other updates
            // have been applied.
            if (result.Result == LNGControllerResult.ResultCode.Validation)
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                Android.Widget.Toast.MakeText(this, message["errMessage"] as string, ToastLength.Short).Show();
                etMemoText.Focusable = false;
            }


        }

        /// <summary>
        /// Replaces the default back behaviour: the memo text goes to the controller, and a
        /// Completed result closes the screen at once. On Fail, a yes/no popup shows the
        /// controller's message, and only its yes handler closes the screen. Any other result
        /// leaves the screen open.
        /// </summary>
        public async override void OnBackPressed()
        {
            var result = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.MemoCreate,
                (int)TripMemoCreateController.UserEvent.onBack, etMemoText.Text as object);
            Dictionary<string, object> values = result.Data as Dictionary<string, object>;
            if (result.Result == LNGControllerResult.ResultCode.Completed)
            {
                Finish((ProcessFlowConstants.actionResultCode)Convert.ToInt32(values["screenCodeTripDelivery"]), null);
            }
            else if (result.Result == LNGControllerResult.ResultCode.Fail)
            {
                ShowPopupYesNo(values["message"] as string, (s, e) => {
                    Finish((ProcessFlowConstants.actionResultCode)Convert.ToInt32(values["screenCodeTripDelivery"]), null);
                }, null);
            }
        }

        /// <summary>
        /// Turns the preset customer and subject ids into list positions. The CustomerName key
        /// holds an id, as it is compared with c.id. An id not in the list gives -1.
        /// </summary>
        void PopulateMemoData(Dictionary<string, object> data)
        {
            if (data.ContainsKey("CustomerName"))
            {
                customerIndex = lstCustomer.FindIndex(c => c.id == Convert.ToInt32(data["CustomerName"]));
            }
            if (data.ContainsKey("MemoSubject"))
            {
                memoSubjectIndex = lstMemoSubject.FindIndex(m => m.id == Convert.ToInt32(data["MemoSubject"]));
            }

        }

    }
}
