/*
 * Runs the final step of a trip delivery. It shows supply and return summaries in two collapsible
 * sticky-header lists, and takes a receiver name, a signature pad and an optional "customer not
 * available" checkbox. OnCreateView wires the controls and starts UpdateControls, which awaits
 * IntialiseData for the lists and totals and then builds the two adapters. The finalise button
 * validates and submits through the static activity, then branches on the returned result code and
 * Owner string into the print, ADR-print, ask-again or finish dialogs. The receiver name,
 * signature points, bitmap and signed flag live in signModel; OnHiddenChanged saves them into it
 * and restores them from it.
 */
namespace Draravo.LiMA_NG.Droid
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Android.App;
    using Android.Content;
    using Android.Content.Res;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Views.InputMethods;
    using Android.Widget;
    using Android.Webkit;

    using StickyListHeaders;

    using Draravo.LiMA_NG.Model;
    using Draravo.LiMA_NG.Common;
    using Draravo.LiMA_NG.Business;
    using Xamarin.Controls;

    using Color = Android.Graphics.Color;
    using Exception = System.Exception;
    using Java.Lang;
    using View = Android.Views.View;

    public class TripFinaliseFragment : LNGFragment
    {
        /// <summary>
        /// Static, so every instance shares it and each call to NewInstance replaces it. All
        /// business calls go through it, so NewInstance must run before OnCreateView or any handler
        /// uses it.
        /// </summary>
        private static TripDeliveryProcessing activity;

        /// <summary>
        /// Filled from the activity's reply in IntialiseData, passed to both list adapters, and
        /// sent back unchanged in the FinaliseBtnClick input.
        /// </summary>
        private List<TripDeliveryProcessingData> dataModel;

        private  Button btnFinalise;
        private  ExpandableStickyListHeadersListView spplyListView;
        private  ExpandableStickyListHeadersListView retnListView;
        private SignaturePadView signLayout;
        private  EditText rcvrName;
        private ScrollView finalScrlView;
        private WebView receiptImageView;

        /// <summary>
        /// Planned and actual totals for the supply side; the fields with R in the name hold the
        /// return side. The icc and service totals are ints and the nicc totals are floats; all are
        /// copied from the dictionary IntialiseData receives.
        /// </summary>
        private int iccActTotalCount;
        private int iccPlnTotalCount;

        private int iccRActTotalCount;
        private int iccRPlnTotalCount;

        private float niccActTotalCount;

        private float niccPlnTotalCount;

        private float niccRActTotalCount;

        private float niccRPlnTotalCount;

        private int serviceActTotalCount;
        private int servicePlnTotalCount;

        private int serviceRActTotalCount;
        private int serviceRPlnTotalCount;

        /// <summary>
        /// Set by IntialiseData and included in the finalise, configuration and print-prompt
        /// inputs.
        /// </summary>
        int delivery_id;

        /// <summary>
        /// Starts null, so the first FinaliseBtnClick is sent a null IsUpsert. After a successful
        /// finalise it holds the returned "IsUpsert" value, which later submits and
        /// ShowAlertDialogueNo then send.
        /// </summary>
        string isUpsert;

        /// <summary>
        /// Set only after a successful finalise; Print, the yes branch of ShowAlertDialogueYesNo
        /// and ShowAlertDialogueNo all send it back to the activity.
        /// </summary>
        ParsedLayout ParsedPrintingLayout;
        ProgressDialog progressDialog;

        CheckBox cbCustNotAvailable;
        TripFinaliseStickyListAdapter supplyTripFinaliseStickyListAdapter;
        TripFinaliseStickyListAdapter returnTripFinaliseStickyListAdapter;
        /// <summary>
        /// Set from configuration at the start of UpdateControls and matched exactly,
        /// case-sensitively, in the checkbox handler.
        /// </summary>
        string isCustNotAvailableCheckBoxReq;

        /// <summary>
        /// Stores the bundle as the fragment's Arguments and the activity in the static field. If
        /// either step throws, the exception is logged and whatever has been assigned so far,
        /// possibly null, is returned.
        /// </summary>
        public static TripFinaliseFragment NewInstance(Bundle bundle, TripDeliveryProcessing tripDeliveryProcessing)
        {
            TripFinaliseFragment tripFinaliseFragment = null;
            try
            {
                tripFinaliseFragment = new TripFinaliseFragment { Arguments = bundle };
                activity = tripDeliveryProcessing;
            }
            catch (Exception ex)
            {
                NGLog.Logger("NewInstance").Error(ex, "Exception");
            }
            return tripFinaliseFragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreate").Error(ex, "Exception");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                // API level 21 is Lollipop. From there on, a WebView draws only its visible part
                // unless this static switch is set, and it must be set before any WebView is
                // created, so it comes before the inflate that creates receiptImageView.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
                {
                    Android.Webkit.WebView.EnableSlowWholeDocumentDraw();
                }

                view = inflater.Inflate(Resource.Layout.TripDeliveryItemFinalise, container, false);
                rcvrName = view.FindViewById<EditText>(Resource.Id.driverName);
                // A null stored name shows as an empty field instead of failing.
                rcvrName.Text = signModel.ReceiverName[0] == null ? string.Empty :  signModel.ReceiverName[0];
                // Plain text with each word capitalised as the receiver name is typed.
                rcvrName.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagCapWords;
                rcvrName.Visibility = ViewStates.Visible;
                btnFinalise = view.FindViewById<Button>(Resource.Id.resubmitBtn);
                btnFinalise.Click += BtnFinalise_Click;
                btnFinalise.SetTypeface(Android.Graphics.Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF"), Android.Graphics.TypefaceStyle.Bold);
                finalScrlView = view.FindViewById<ScrollView>(Resource.Id.finalScrollView);
                receiptImageView = view.FindViewById<WebView>(Resource.Id.receiptImageView);

                cbCustNotAvailable = view.FindViewById<CheckBox>(Resource.Id.chbxCustNotAvilable);
                cbCustNotAvailable.CheckedChange += CbCustNotAvailable_CheckedChange;
                
                spplyListView = view.FindViewById<ExpandableStickyListHeadersListView>(Resource.Id.supplyStickyPinnedList);
                spplyListView.HeaderClick += SpplyListView_HeaderClick;
                // Both lists sit inside finalScrlView, so they need nested scrolling to scroll
                // within the outer ScrollView.
                spplyListView.NestedScrollingEnabled = true;

                retnListView = view.FindViewById<ExpandableStickyListHeadersListView>(Resource.Id.returnStickyPinnedList);
                retnListView.NestedScrollingEnabled = true;
                retnListView.HeaderClick += RetnListView_HeaderClick;
                // Create our sign
                signLayout = view.FindViewById<SignaturePadView>(Resource.Id.trip_signaturePad);
                // The stored points are loaded and the pad is then cleared further down. The saved
                // signature reappears only when UpdateControls reloads signModel.Sign[0] after its
                // data has arrived.
                signLayout.LoadPoints(signModel.Sign[0]);
                signLayout.StrokeWidth = 3;
                signLayout.CaptionText = string.Empty;
                // Hides the signature baseline and blanks the caption and prompt, leaving a bare
                // drawing area.
                signLayout.SignatureLine.Visibility = ViewStates.Gone;
                signLayout.SignaturePromptText = string.Empty;
                signLayout.Visibility = ViewStates.Visible;
                signLayout.Clear();

                //handle ui hide and ui control
                activity.HandleUIControl(true);

                // UpdateControls is async void, so OnCreateView returns the view at once and the
                // adapters are attached later, once the activity's data has loaded.
                UpdateControls();

                ChangeCultureForUser();
            }
            catch (Exception ex)
            {
                // Any failure is only logged; the view, possibly null or only partly wired, is
                // still returned.
                NGLog.Logger("OnCreateView").Error(ex, "Exception");
            }
            return view;
        }

        /// <summary>
        /// Checking the box counts as signed: in "Yes w name" mode it also fills the receiver name
        /// with the current user's full name. Unchecking clears the name in every mode and marks
        /// the delivery unsigned.
        /// </summary>
        private void CbCustNotAvailable_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                if (isCustNotAvailableCheckBoxReq.Equals("Yes w name"))
                {
                    rcvrName.Text = ConfigurationManager.Instance.CurrentUser.FullUserName;
                }
                signModel.HasDriverSigned = true;
            }
            else
            {
                rcvrName.Text = string.Empty;
                signModel.HasDriverSigned = false;
            }
        }

        private async void UpdateControls()
        {
            var lstReturn = new List<string>();
            var lstSupply = new List<string>();

            // The key is built as "LiMATrip\CustomerSig" and falls back to "No" when the key is
            // absent.
            isCustNotAvailableCheckBoxReq = ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\", new string[] { "LiMATrip", "CustomerSig" }), "No");
            switch (isCustNotAvailableCheckBoxReq)
            {
                case "Yes":
                case "Yes w name":
                    // The checkbox is offered only for "Yes" or "Yes w name" and only while the
                    // signature pad is enabled; every other value hides it.
                    if (signLayout.Enabled)
                    {
                        cbCustNotAvailable.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        cbCustNotAvailable.Visibility = ViewStates.Gone;
                    }
                    break;
                case "No":
                default:
                    cbCustNotAvailable.Visibility = ViewStates.Gone;
                    break;
            }

            // Everything after this await runs once the activity has answered, so the adapters
            // below use the freshly loaded model and totals.
            await IntialiseData(lstSupply, lstReturn);
            //update ui control

            if (supplyTripFinaliseStickyListAdapter == null)
            {
                supplyTripFinaliseStickyListAdapter = new TripFinaliseStickyListAdapter(Activity, this.dataModel, lstSupply, this.iccActTotalCount, this.iccPlnTotalCount, this.niccActTotalCount, this.niccPlnTotalCount, 0, this.serviceActTotalCount, this.servicePlnTotalCount);
            }
            else
            {
                supplyTripFinaliseStickyListAdapter.UpdateTripFinaliseStickyListAdapter(Activity, this.dataModel, lstSupply, this.iccActTotalCount, this.iccPlnTotalCount, this.niccActTotalCount, this.niccPlnTotalCount, 0, this.serviceActTotalCount, this.servicePlnTotalCount);
            }

            spplyListView.Adapter = supplyTripFinaliseStickyListAdapter;
            // Both lists start with their single header collapsed; the header click handlers then
            // allow only one to be open at a time.
            spplyListView.Collapse(0);
            if (returnTripFinaliseStickyListAdapter == null)
            {
                returnTripFinaliseStickyListAdapter = new TripFinaliseStickyListAdapter(Activity, this.dataModel, lstReturn, this.iccRActTotalCount, this.iccRPlnTotalCount, this.niccRActTotalCount, this.niccRPlnTotalCount, 1, this.serviceRActTotalCount, this.serviceRPlnTotalCount);
            }
            else
            {
                returnTripFinaliseStickyListAdapter.UpdateTripFinaliseStickyListAdapter(Activity, this.dataModel, lstReturn, this.iccRActTotalCount, this.iccRPlnTotalCount, this.niccRActTotalCount, this.niccRPlnTotalCount, 1, this.serviceRActTotalCount, this.serviceRPlnTotalCount);
            }
            retnListView.Adapter = returnTripFinaliseStickyListAdapter;
            retnListView.Collapse(0);
            // The saved state is restored last. Setting Checked to true raises CheckedChange,
            // which in "Yes w name" mode replaces the name just restored with the current user's
            // full name.
            rcvrName.Text = signModel.ReceiverName[0];

            signLayout.LoadPoints(signModel.Sign[0]);
            cbCustNotAvailable.Checked = signModel.HasDriverSigned;
        }

        /// <summary>
        /// Sends the activity's delivery data and the two caller lists, then copies the reply into
        /// fields. Each key read below must be present in the reply. A null value converts to 0 for
        /// Convert.ToInt32 and Convert.ToSingle, so a missing total shows as zero.
        /// </summary>
        private async Task IntialiseData(List<string> lstSupply, List<string> lstReturn)
        {
            var data = new Dictionary<string, object> { { "dataModel", activity.lstDeliveryProcessingData }, { "lstSupply", lstSupply }, { "lstReturn", lstReturn } };
            //InitialiseData on Gui Layer
            var resData = await activity.IntialiseDataForFinaliseFragment(data) as Dictionary<string, object>;

            this.delivery_id = Convert.ToInt32(resData["delivery_id"]);
            this.dataModel = resData["dataModel"] as List<TripDeliveryProcessingData>;
            lstSupply = resData["lstSupply"] as List<string>;
            lstReturn = resData["lstReturn"] as List<string>;
            this.iccActTotalCount = Convert.ToInt32(resData["iccActTotalCount"]);
            this.iccPlnTotalCount = Convert.ToInt32(resData["iccPlnTotalCount"]);
            this.iccRActTotalCount = Convert.ToInt32(resData["iccRActTotalCount"]);
            this.iccRPlnTotalCount = Convert.ToInt32(resData["iccRPlnTotalCount"]);
            this.niccActTotalCount = Convert.ToSingle(resData["niccActTotalCount"]);
            this.niccPlnTotalCount = Convert.ToSingle(resData["niccPlnTotalCount"]);
            this.niccRActTotalCount = Convert.ToSingle(resData["niccRActTotalCount"]);
            this.niccRPlnTotalCount = Convert.ToSingle(resData["niccRPlnTotalCount"]);
            this.serviceActTotalCount = Convert.ToInt32(resData["serviceActTotalCount"]);
            this.servicePlnTotalCount = Convert.ToInt32(resData["servicePlnTotalCount"]);
            this.serviceRActTotalCount = Convert.ToInt32(resData["serviceRActTotalCount"]);
            this.serviceRPlnTotalCount = Convert.ToInt32(resData["serviceRPlnTotalCount"]);
        }

        /// <summary>
        /// Android calls this when the fragment is hidden or shown, and BtnFinalise_Click calls it
        /// with true to snapshot the form. Hiding saves the entered state into signModel and
        /// showing loads it back. Before the view exists signLayout is null, so there is nothing to
        /// save or restore.
        /// </summary>
        public override void OnHiddenChanged(bool hidden)
        {
            try
            {
                base.OnHiddenChanged(hidden);
                if (signLayout == null)
                {
                    return;
                }
                if (hidden)
                {
                    signModel.ReceiverName[0] = this.rcvrName.Text;
                    signModel.Sign[0] = signLayout.Points;
                    // The checkbox counts only while it is visible; a hidden checkbox always
                    // stores false even if it is still checked.
                    signModel.HasDriverSigned = cbCustNotAvailable.Visibility == ViewStates.Visible ? cbCustNotAvailable.Checked : false;
                    // Renders black strokes on white.
                    signModel.Bitmap[0] = signLayout.GetImage(Color.Black, Color.White, true);

                    // Only a bitmap that was actually produced is resized. It is forced to 305 by
                    // 246 pixels whatever its aspect ratio, with filtering on.
                    if (signModel.Bitmap[0] != null)
                    {
                        Bitmap bitmap = Bitmap.CreateScaledBitmap(signModel.Bitmap[0], 305, 246, true);
                        signModel.Bitmap[0] = bitmap;
                    }
                }
                else
                {
                    this.rcvrName.Text = signModel.ReceiverName[0];
                    signLayout.LoadPoints(signModel.Sign[0]);
                    cbCustNotAvailable.Checked = signModel.HasDriverSigned;
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnHiddenChanged").Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Accordion behaviour for the return list. The supply adapter's toggle indicator is always
        /// reset first. Opening returns collapses the supply list if it is open, expands returns,
        /// turns off transcript auto-scroll (mode 0) and scrolls the page to the bottom. Closing
        /// just collapses and resets the indicator.
        /// </summary>
        private void RetnListView_HeaderClick(object sender, StickyListHeadersListView.HeaderClickEventArgs e)
        {
            supplyTripFinaliseStickyListAdapter.UpdateToggleForExpandableListView(false);
            if (retnListView.IsHeaderCollapsed(0))
            {
                if (!spplyListView.IsHeaderCollapsed(0))
                {
                    spplyListView.Collapse(0);
                }
                retnListView.Expand(0);
                retnListView.SetTranscriptMode(0);
                // Posting queues the scroll behind the layout pass caused by Expand, so FullScroll
                // measures the expanded height and not the old one.
                finalScrlView.Post(new Runnable(Scroll));
                returnTripFinaliseStickyListAdapter.UpdateToggleForExpandableListView(true);
            }
            else
            {
                retnListView.Collapse(0);
                returnTripFinaliseStickyListAdapter.UpdateToggleForExpandableListView(false);
            }
        }

        /// <summary>
        /// Mirror of RetnListView_HeaderClick with the two lists swapped, keeping at most one of
        /// them expanded.
        /// </summary>
        private void SpplyListView_HeaderClick(object sender, StickyListHeadersListView.HeaderClickEventArgs e)
        {
            returnTripFinaliseStickyListAdapter.UpdateToggleForExpandableListView(false);
            if (spplyListView.IsHeaderCollapsed(0))
            {
                if (!retnListView.IsHeaderCollapsed(0))
                {
                    retnListView.Collapse(0);
                }
                spplyListView.Expand(0);
                spplyListView.SetTranscriptMode(0);
                finalScrlView.Post(new Runnable(Scroll));
                supplyTripFinaliseStickyListAdapter.UpdateToggleForExpandableListView(true);
                
            }
            else
            {
                spplyListView.Collapse(0);
                supplyTripFinaliseStickyListAdapter.UpdateToggleForExpandableListView(false);
            }
        }

       
        

        /// <summary>
        /// Runs on the UI thread through the posted Runnable and moves the outer scroll view to its
        /// bottom edge.
        /// </summary>
        void Scroll()
        {
            finalScrlView.FullScroll(FocusSearchDirection.Down);

        }

        /// <summary>
        /// Drives the whole submission. The button is made unclickable at once to block double
        /// submits. The error and warning branches that end an attempt make it clickable again;
        /// continuing branches leave it blocked until a later step finishes.
        /// </summary>
        private async void BtnFinalise_Click(object sender, EventArgs e)
        {
            btnFinalise.Clickable = false;

            // Snapshots the current name, signature points, bitmap and checkbox into signModel
            // before anything is validated or submitted.
            OnHiddenChanged(true);

            // Validation is synchronous and uses only the receiver name and the pad's enabled,
            // blank and visible state. Error shows the returned string, and a result other than
            // Error or Success does nothing and leaves the button blocked.
            var validate = activity.FinaliseBtnClickValidation(new Dictionary<string, object> { { "rcvrName", this.rcvrName.Text }, { "signLayoutEnabled", signLayout.Enabled }, { "signLayoutIsBlank", signLayout.IsBlank }, { "signLayoutVisibility", signLayout.Visibility == ViewStates.Visible } });

            if (validate.Result == LNGControllerResult.ResultCode.Error)
            { 
                CommonBase.playRumble(CommonBase.Sound.Acknowledge);
                this.ShowPopupOk(validate.Data as string);
                btnFinalise.Clickable = true;
            }
            else if (validate.Result == LNGControllerResult.ResultCode.Success)
            {
                ShowProgressBar(activity, ref progressDialog, Resources.GetString(Resource.String.confirm_msg));

                // The signature is rendered twice, with the last GetImage argument true and false.
                // The checkbox is sent as 1 or 0, and the stored isUpsert is sent so a retry
                // carries the value returned by the previous finalise.
                var input = new Dictionary<string, object> {
                   {"signLayoutEnabled", signLayout.Enabled},
                   {"signLayoutIsBlank", signLayout.IsBlank},
                   { "dataModel", dataModel }, { "IsUpsert", isUpsert}, { "rcvrNameText" , this.rcvrName.Text},
                   { "signModelBitmap", this.signLayout.GetImage(Color.Black, Color.White, true)},
                   { "Bitmap", this.signLayout.GetImage(Color.Black, Color.White, false)},
                    { "logoBitmap",BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_delivery_note)},
                   { "TripDelivery",activity.tripDelivery},
                   { "delivery_id", delivery_id},
                    {"Sign",signLayout.Points },
                   { "HasDriverSigned",  cbCustNotAvailable.Checked ? 1 : 0}};
                // FinaliseBtnClick runs on a thread-pool task so the progress dialog stays
                // responsive. The await resumes on the UI thread, where the dialogs below are
                // shown.
                var finalizeData = await Task<LNGControllerResult>.Factory.StartNew(() =>
                {
                    return activity.FinaliseBtnClick(input);
                });

                if (finalizeData.Result == LNGControllerResult.ResultCode.Success)
                {
                    var FinalizeBtnClickResult = finalizeData.Data as Dictionary<string, object>;
                    // Both values are kept for the later print and no-print steps, and IsUpsert is
                    // also kept for any resubmission.
                    this.ParsedPrintingLayout = (ParsedLayout)FinalizeBtnClickResult["ParsedPrintingLayout"];
                    this.isUpsert = Convert.ToString(FinalizeBtnClickResult["IsUpsert"]);

                    // The stamps_feedback drawable is sent as the image for the print-mode
                    // decision; the same drawable is sent again in the yes branch of
                    // ShowAlertDialogueYesNo.
                    BitmapDrawable drawableBitmap = (BitmapDrawable)(Resources.GetDrawable(Resource.Drawable.stamps_feedback));

                    var configurationInput = new Dictionary<string, object>{
                        {"Bitmap",drawableBitmap.Bitmap}, { "delivery_id", delivery_id},{ "rcvrNameText", rcvrName.Text}, { "IsUpsert", isUpsert},{"delivery_number",activity.tripDelivery.delivery_number } };
                    // Decides what happens after a successful finalise. Success with Owner "No"
                    // reports that no receipt layout exists and unblocks the button, and Owner
                    // "ProcessPrint" prints at once. Warning asks the "QPrint" question, and
                    // Finish closes the activity with the returned action code.
                    var decidePrintModeData = await Task<LNGControllerResult>.Factory.StartNew(() =>
                    {
                        return activity.PerformActionBasedOnConfiguration(configurationInput);
                    });

                    var decidePrintModeResultData = decidePrintModeData.Data as Dictionary<string, object>;
                    // The progress dialog is hidden before branching, so every outcome of the
                    // decision is shown without it.
                    HideProgressBar(progressDialog);
                    if (decidePrintModeData.Result == LNGControllerResult.ResultCode.Success)
                    {
                        if (decidePrintModeData.Owner == "No")
                        {
                            this.ShowPopupOk(decidePrintModeResultData["NoLayoutForReceiptGeneration"] as string);
                            btnFinalise.Clickable = true;
                        }
                        else if (decidePrintModeData.Owner == "ProcessPrint")
                        {
                            await Print();
                        }
                    }
                    else if (decidePrintModeData.Result == LNGControllerResult.ResultCode.Warning)
                    {
                        this.ShowAlertDialogueYesNo(decidePrintModeResultData["QPrint"] as string);
                    }
                    else if (decidePrintModeData.Result == LNGControllerResult.ResultCode.Finish)
                    {
                        // The action code arrives as a number and is cast to
                        // ProcessFlowConstants.actionResultCode.
                        activity.FinishForActivity((ProcessFlowConstants.actionResultCode)Convert.ToInt32(decidePrintModeResultData["actionResultCode"]));
                    }
                }
                else if (finalizeData.Result == LNGControllerResult.ResultCode.Warning)
                {
                    // A finalise warning shows the returned message and lets the user correct the
                    // form and submit again.
                    HideProgressBar(progressDialog);
                    this.ShowPopupOk(finalizeData.Data as string);
                    btnFinalise.Clickable = true;
                }
            }
        }

        /// <summary>
        /// Posts work onto the host Activity's UI thread, hiding the progress dialog before running
        /// the given action with its argument.
        /// </summary>
        private void RunOnUiThread<T>(Action<T> process, T parameter)
        {
            Activity.RunOnUiThread(() =>
            {
                HideProgressBar(progressDialog);
                process(parameter);
            });
        }

        /// <summary>
        /// Asks whether to print. Yes sends the layout, stamp bitmap, delivery id and receiver name
        /// to ShowAlertDialogueYes and dispatches on its result and Owner. No goes to the ADR-print
        /// prompt on an Impress backend and straight to ShowAlertDialogueNo otherwise.
        /// </summary>
        private void ShowAlertDialogueYesNo(string msg)
        {
            // Declared before assignment so the yes lambda can capture the variable and dismiss
            // the same dialog it belongs to.
            AlertDialog dialog = null;
            dialog = ShowPopupYesNo(msg, async (s, e) =>
             {
                 DismissDialog(dialog);
                 BitmapDrawable drawableBitmap = (BitmapDrawable)(Resources.GetDrawable(Resource.Drawable.stamps_feedback));

                 var input = new Dictionary<string, object>
                 { {"ParsedPrintingLayout",ParsedPrintingLayout},{"delivery_number",activity.tripDelivery.delivery_number}, {"Bitmap", drawableBitmap.Bitmap}, {"delivery_id", delivery_id}, {"rcvrNameText", rcvrName.Text}};

                 ShowProgressBar(activity, ref progressDialog, Resources.GetString(Resource.String.Text_Processing));

                 var showAlertDialogueYesData = await activity.ShowAlertDialogueYes(input);

                 HideProgressBar(progressDialog);
                 var showAlertDialogueYesResultData = showAlertDialogueYesData.Data as Dictionary<string, object>;
                 // The missing-print-image message is checked apart from the result code, so it
                 // can show and unblock the button and then be followed by a result-based popup.
                 if (showAlertDialogueYesResultData.ContainsKey("ProcessMissingPrintImageMessage"))
                 {
                     this.ShowPopupOk(showAlertDialogueYesResultData["ProcessMissingPrintImageMessage"] as string);
                     btnFinalise.Clickable = true;
                 }
                 if (showAlertDialogueYesData.Result == LNGControllerResult.ResultCode.Error)
                 {
                     CommonBase.playRumble(CommonBase.Sound.Acknowledge);
                     this.ShowPopupOk(showAlertDialogueYesResultData["eMessage"] as string);
                     btnFinalise.Clickable = true;
                 }
                 else if (showAlertDialogueYesData.Result == LNGControllerResult.ResultCode.Warning)
                 {
                     // Owner "ShowAlertDialogueYesNo" asks again with the "QPrint" text. Any other
                     // warning owner is final: it rumbles, shows "message" and unblocks the
                     // button.
                     if (showAlertDialogueYesData.Owner == "ShowAlertDialogueYesNo")
                     {
                         this.ShowAlertDialogueYesNo(showAlertDialogueYesResultData["QPrint"] as string);
                     }
                     else
                     {
                         CommonBase.playRumble(CommonBase.Sound.Acknowledge);
                         this.ShowPopupOk(showAlertDialogueYesResultData["message"] as string);
                         btnFinalise.Clickable = true;
                     }
                 }
                 else if (showAlertDialogueYesData.Result == LNGControllerResult.ResultCode.Success)
                 {
                     if (showAlertDialogueYesData.Owner == "No")
                     {
                         this.ShowPopupOk(showAlertDialogueYesResultData["NoLayoutForReceiptGeneration"] as string);
                         btnFinalise.Clickable = true;
                     }
                     else if (showAlertDialogueYesData.Owner == "ProcessPrint")
                     {
                         await Print();
                     }
                     else if (showAlertDialogueYesData.Owner == "ShowAlertDialogueYesNo")
                     {
                         // A success that asks again uses the "message" key, not "QPrint", and
                         // returns at once.
                         this.ShowAlertDialogueYesNo(showAlertDialogueYesResultData["message"] as string);
                         return;
                     }
                 }
                 else if (showAlertDialogueYesData.Result == LNGControllerResult.ResultCode.Finish)
                 {
                     // Unlike the other finish paths, this one passes the raw integer code to
                     // Finish instead of calling FinishForActivity.
                     this.Finish(Convert.ToInt32(showAlertDialogueYesResultData["actionResultCode"]));
                 }
             }, async (s, e) =>
             {
                 if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                 {
                     await ShowAlertDialogueForADRPrinting();
                 }
                 else
                 {
                     await this.ShowAlertDialogueNo();
                 }
             });
        }

        /// <summary>
        /// A Warning from the activity shows its text as a yes or no question: yes prints ADR and
        /// no falls through to the no-print step. Finish goes straight to the no-print step. Any
        /// other result shows nothing and leaves the button blocked.
        /// </summary>
        private async Task ShowAlertDialogueForADRPrinting()
        {
            var input = new Dictionary<string, object> { { "TripDelivery", activity.tripDelivery } };

            var showAlertDialogueADRResultData = await activity.ShowAlertDialogueForADRPrinting(input);
            if (showAlertDialogueADRResultData.Result == LNGControllerResult.ResultCode.Warning)
            {
                ShowPopupYesNo(showAlertDialogueADRResultData.Data as string, 
                    async (se, ev) => {
                        await PrintADR();
                    },
                    async (se, ev) => {
                        await this.ShowAlertDialogueNo();
                    }
                );
            }
            else if (showAlertDialogueADRResultData.Result == LNGControllerResult.ResultCode.Finish)
            {
                await ShowAlertDialogueNo();
            }
        }

        /// <summary>
        /// Completes the delivery without a normal print, sending the layout, delivery number and
        /// id, IsUpsert and receiver name. A missing-print-image message unblocks the button, and
        /// only a Finish result closes the activity.
        /// </summary>
        private async Task ShowAlertDialogueNo()
        {
            var input = new Dictionary<string, object> { { "ParsedPrintingLayout", ParsedPrintingLayout },
                { "delivery_number", activity.tripDelivery.delivery_number}, { "delivery_id", delivery_id}, { "IsUpsert", isUpsert  }, { "rcvrNameText", rcvrName.Text } };

            var showAlertDialogueNoData = await activity.ShowAlertDialogueNo(input);
            var showAlertDialogueNoResultData = showAlertDialogueNoData.Data as Dictionary<string, object>;
            if (showAlertDialogueNoResultData.ContainsKey("ProcessMissingPrintImageMessage"))
            {
                this.ShowPopupOk(showAlertDialogueNoResultData["ProcessMissingPrintImageMessage"] as string);
                btnFinalise.Clickable = true;
            }
            if (showAlertDialogueNoData.Result == LNGControllerResult.ResultCode.Finish)
            {
                activity.FinishForActivity((ProcessFlowConstants.actionResultCode)Convert.ToInt32(showAlertDialogueNoResultData["actionResultCode"]));
            }
        }

        /// <summary>
        /// Prints the parsed layout for the delivery number. Error reads the "eMessage" key and
        /// Warning reads "message", and both unblock the button. Success with Owner
        /// "ShowAlertDialogueYesNo" asks the print question again; any other success owner ends
        /// quietly.
        /// </summary>
        private async Task Print()
        {
            var input = new Dictionary<string, object> { { "ParsedPrintingLayout", ParsedPrintingLayout }, { "delivery_number", activity.tripDelivery.delivery_number } };
            var PrintDataResultData = await activity.PrintData(input);
            var PrintDataResultValue = PrintDataResultData.Data as Dictionary<string, object>;
            if (PrintDataResultData.Result == LNGControllerResult.ResultCode.Error)
            {
                CommonBase.playRumble(CommonBase.Sound.Acknowledge);
                this.ShowPopupOk(PrintDataResultValue["eMessage"] as string);
                btnFinalise.Clickable = true;
            }
            else if (PrintDataResultData.Result == LNGControllerResult.ResultCode.Warning)
            {
                CommonBase.playRumble(CommonBase.Sound.Acknowledge);
                this.ShowPopupOk(PrintDataResultValue["message"] as string);
                btnFinalise.Clickable = true;
            }
            else if (PrintDataResultData.Result == LNGControllerResult.ResultCode.Success)
            {
                if (PrintDataResultData.Owner == "ShowAlertDialogueYesNo")
                {
                    ShowAlertDialogueYesNo(PrintDataResultValue["message"] as string);
                }
            }
        }

        /// <summary>
        /// Prints ADR by delivery number, using a string dictionary keyed "DeliveryNumber". Here
        /// the result Data is the message string itself, not a dictionary. On Warning, yes calls
        /// PrintADR again, so it can repeat until the user declines; success continues to
        /// ShowAlertDialogueNo.
        /// </summary>
        private async Task PrintADR()
        {
            var input = new Dictionary<string, string> { { "DeliveryNumber", activity.tripDelivery.delivery_number } };
            var PrintDataResultData = await activity.PrintADRData(input);
            if (PrintDataResultData.Result == LNGControllerResult.ResultCode.Error)
            {
                CommonBase.playRumble(CommonBase.Sound.Acknowledge);
                this.ShowPopupOk(PrintDataResultData.Data as string);
                btnFinalise.Clickable = true;
            }
            else if (PrintDataResultData.Result == LNGControllerResult.ResultCode.Warning)
            {
                ShowPopupYesNo(PrintDataResultData.Data as string, 
                    async (se, ev) => {
                        await PrintADR();
                    },
                    async (se, ev) => {
                        await this.ShowAlertDialogueNo();
                    }
                );
            }
            else if (PrintDataResultData.Result == LNGControllerResult.ResultCode.Success)
            {
                await this.ShowAlertDialogueNo();
            }
        }
    }
}
