/*
 * Previews a trip's deliveries before the trip starts, as an expandable list with one header per
 * delivery and one detail child. OnCreate shows a progress dialog while the INITIALIZE event goes
 * to the controller. ProcessResult stores the delivery list, the special instruction count and the
 * group positions on SUCCESS, or shows popups on FAILED and ASK, and popup answers send further
 * events back through ProcessResult. Once loaded, the adapter is built, its info event sends
 * CONFIRM, and continue and back send CONTINUE and CANCEL. Each child row fetches its instruction
 * text from this activity through GetCustomerInstruction, which waits synchronously for a
 * controller call.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "Draravo.LiMA_NG.Droid", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Icon = "@drawable/icon", MainLauncher = false)]
    public class TripPreview : LNGActivity
    {
        /// <summary>
        /// The events of this screen, as the trip controller's trip preview takes them.
        /// </summary>
        private static class TripPreviewTileloader
        {
            /// <summary>
            /// Each event number is an actionResultCode value; RETAIN_SERVICE and STOP_SERVICE
            /// share the DeliveryDetails value.
            /// </summary>
            public enum USEREVENT
            {
                INITIALIZE = (int)ProcessFlowConstants.actionResultCode.TripPreview,
                CONTINUE = (int)ProcessFlowConstants.actionResultCode.StartTrip,
                RETAIN_SERVICE = (int)ProcessFlowConstants.actionResultCode.DeliveryDetails,
                STOP_SERVICE = (int)ProcessFlowConstants.actionResultCode.DeliveryDetails,
                CONFIRM = (int)ProcessFlowConstants.actionResultCode.ShouldCommingOverDateChange,
                CANCEL = (int)ProcessFlowConstants.actionResultCode.AlreadyCompleted,
                INSTRUCTIONS = (int)ProcessFlowConstants.actionResultCode.CustomerInstruction
            }
        }

        /// <summary>
        /// Set only by ProcessResult on SUCCESS and null until then.
        /// </summary>
        List<Delivery> lstTripDeliveryDetails;
        ExpandableListView elvTripPreview;
        /// <summary>
        /// Group positions the special instruction toggle expands or collapses, taken from the
        /// controller's Position entry.
        /// </summary>
        List<int> specialInstructionPosition = new List<int>();
        /// <summary>
        /// Shown as the first number in the label; when it is zero the label gets no click handler.
        /// </summary>
        int specialInstructionCount;
        ImageButton btnExpand;
        /// <summary>
        /// Shared by the arrow button and the label, since both are wired to
        /// BtnSpecialInstruction_Click.
        /// </summary>
        bool isExpanded;
        /// <summary>
        /// Copied from CommonBase.isRspTrip at creation and sent as the data of CONTINUE, CANCEL,
        /// RETAIN_SERVICE and STOP_SERVICE.
        /// </summary>
        bool isPaperLessDelivery;


        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Window features must be requested before content is set, hence the order of
                // these first calls.
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);

                // Create your application here
                SetContentView(Resource.Layout.TripPreview);
                InitializeBurgerMenu(Resource.Id.llTripPreview);//Adding BurgerMenu 
                isPaperLessDelivery = CommonBase.isRspTrip;
                ProgressDialog dlg = null;
                // dlg is passed by ref so ShowProgressBar can hand back the dialog it creates,
                // which is then given to HideProgressBar.
                ShowProgressBar(ref dlg, base.Resources.GetString(Resource.String.stPleaseWait));
                // GetTripDeliveryDetails ends when the controller answers and ProcessResult has run,
                // before the list is built. If the result did not fill lstTripDeliveryDetails, the
                // Count below throws into the catch.
                await GetTripDeliveryDetails();
                HideProgressBar(dlg);

                // Views are looked up only after loading, so a failure above leaves elvTripPreview
                // null; OnWindowFocusChanged catches the resulting exception.
                elvTripPreview = FindViewById<ExpandableListView>(Resource.Id.elvTripPreview);
                btnExpand = FindViewById<ImageButton>(Resource.Id.btnSingleTripSpecialInstructionArrow);
                btnExpand.Click += BtnSpecialInstruction_Click;


                // With a resource text X, 3 deliveries with instructions and 10 in all, the label
                // reads "X (3/10) " with a trailing space.
                string strSpecialInstruction = System.String.Format("{0} ({1}/{2}) ", Resources.GetString(Resource.String.stSpecialInstruction), this.specialInstructionCount, this.lstTripDeliveryDetails.Count);

                TextView tvSpecialInstruction = FindViewById<TextView>(Resource.Id.tvSpecialInstructionCount);
                tvSpecialInstruction.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                tvSpecialInstruction.Text = strSpecialInstruction;

                // Only a nonzero count makes the label a toggle; the else branch sets the same
                // text again.
                if (this.specialInstructionCount != 0)
                {
                    tvSpecialInstruction.Click += BtnSpecialInstruction_Click;
                }
                else
                {
                    tvSpecialInstruction.Text = strSpecialInstruction;
                }

                // isSingleDelivery stays false, so child rows ask this TripPreview for their
                // instructions.
                var listAdapter = new DeliveryPreviewListAdapter(this, lstTripDeliveryDetails);
                    
                elvTripPreview.SetAdapter(listAdapter);
                // Right and Width may still be zero before layout, so OnWindowFocusChanged sets
                // these bounds again.
                elvTripPreview.SetIndicatorBoundsRelative(elvTripPreview.Right - 100, elvTripPreview.Width);

                listAdapter.infoActionSettings += async (s, e) =>
                {
                    // The info event carries the header's delivery id; the activity finishes with
                    // the returned Data as the code, whatever the result code is.
                    var result = await GetController().ProcessUserEvent((int)LNGController.PROCESS.TRIP_PREVIEW, (int)TripPreviewTileloader.USEREVENT.CONFIRM, e.Id);
                    Finish((ProcessFlowConstants.actionResultCode)result.Data);
                };
                Button btnContinue = FindViewById<Button>(Resource.Id.btnTripPreviewContinue);
                btnContinue.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnContinue.Click += async (s, e) =>
                {
                    // The answer goes through the same ProcessResult as the load, so ASK opens the
                    // popups and INTRODUCE finishes the screen.
                    this.ProcessResult(await GetController().ProcessUserEvent((int)LNGController.PROCESS.TRIP_PREVIEW, (int)TripPreviewTileloader.USEREVENT.CONTINUE, isPaperLessDelivery));
                };
            }
            catch (System.Exception ex)
            {
                NGLog.Logger("OnCreate").Error(ex, "Exception");
            }
        }
        
        /// <summary>
        /// Expands all listed groups when isExpanded is false and collapses them otherwise, then
        /// flips the flag and swaps the arrow image. With positions [1, 4] and isExpanded false,
        /// groups 1 and 4 open and the image becomes allUp.
        /// </summary>
        private void BtnSpecialInstruction_Click(object sender, EventArgs e)
        {
            foreach (var i in this.specialInstructionPosition)
            {
                if (!isExpanded)
                {
                    elvTripPreview.ExpandGroup(i);
                }
                else
                {
                    elvTripPreview.CollapseGroup(i);
                }
            }
            if (isExpanded)
            {
                btnExpand.SetImageResource(Resource.Drawable.arrowsdown);
                isExpanded = false;
            }
            else
            {
                btnExpand.SetImageResource(Resource.Drawable.allUp);
                isExpanded = true;
            }
        }
        
        public async override void OnBackPressed()
        {
            try
            {
                // Finishes with the returned Data without checking the result code and without
                // calling base.OnBackPressed.
                var result = await GetController().ProcessUserEvent((int)LNGController.PROCESS.TRIP_PREVIEW, (int)TripPreviewTileloader.USEREVENT.CANCEL, isPaperLessDelivery);
                NGLog.Logger("Service stopped");
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
            catch (System.Exception ex)
            {
                NGLog.Logger("OnBackPressed").Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Returns a Task, unlike the event handlers, so OnCreate can await the load before reading
        /// the stored results.
        /// </summary>
        private async Task GetTripDeliveryDetails()
        {
            this.ProcessResult(await GetController().ProcessUserEvent((int)LNGController.PROCESS.TRIP_PREVIEW, (int)TripPreviewTileloader.USEREVENT.INITIALIZE, null));
        }
        
        /// <summary>
        /// Tests result codes in order and stops at the first match: FAILED shows Data as a
        /// message, ASK picks a popup by Owner, SUCCESS stores the load results and INTRODUCE
        /// finishes with Data as the code. Any other code does nothing.
        /// </summary>
        private void ProcessResult(LNGControllerResult result)
        {
            if(result.Result == LNGControllerResult.ResultCode.FAILED)
            {
                this.ShowPopupOk(Convert.ToString(result.Data), null);
                return;
            }

            if (result.Result == LNGControllerResult.ResultCode.ASK)
            {
                if(result.Owner == TripDeliveryController.TripOwner.ServiceContinueTrip.ToString())
                {
                    // ServiceContinueTrip only offers OK, which finishes with DEV_SELECTION.
                    this.ShowPopupOk(Convert.ToString(result.Data), (s, e) => Finish(ProcessFlowConstants.actionResultCode.DEV_SELECTION));
                }
                else if (result.Owner == TripDeliveryController.TripOwner.ServiceRetainTrip.ToString())
                {
                    // ServiceRetainTrip: Yes sends RETAIN_SERVICE and feeds the answer back into
                    // this method, so another ASK can open a further popup; No finishes with
                    // DEV_SELECTION.
                    this.ShowPopupYesNo(Convert.ToString(result.Data), async (s, e) => this.ProcessResult(await GetController().ProcessUserEvent((int)LNGController.PROCESS.TRIP_PREVIEW, (int)TripPreviewTileloader.USEREVENT.RETAIN_SERVICE, isPaperLessDelivery)) , (s, e) => Finish(ProcessFlowConstants.actionResultCode.DEV_SELECTION));
                }
                else
                {
                    // Any other owner: Yes sends STOP_SERVICE and feeds the answer back here; no
                    // handler is passed for No.
                    this.ShowPopupYesNo(Convert.ToString(result.Data), async (s, e) => this.ProcessResult(await GetController().ProcessUserEvent((int)LNGController.PROCESS.TRIP_PREVIEW, (int)TripPreviewTileloader.USEREVENT.STOP_SERVICE, isPaperLessDelivery)), null);
                }
                return;
            }
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                // Data must be a dictionary holding TripDelivery, SpecialInstructionCount and
                // Position; a missing key throws to the caller. Convert.ToInt32 turns a null count
                // into 0.
                Dictionary<string, object> resultData = result.Data as Dictionary<string, object>;
                this.lstTripDeliveryDetails = resultData["TripDelivery"] as List<Delivery>;
                this.specialInstructionCount = Convert.ToInt32(resultData["SpecialInstructionCount"]);
                this.specialInstructionPosition = resultData["Position"] as List<int>;
                return;
            }

            if (result.Result == LNGControllerResult.ResultCode.INTRODUCE)
            {
                this.Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);
                // Same bounds as set in OnCreate, applied again once layout has given the list its
                // size.
                elvTripPreview.SetIndicatorBoundsRelative(elvTripPreview.Right - 100, elvTripPreview.Width);
            }
            catch(System.Exception ex)
            {
                NGLog.Logger("OnWindowFocusChanged").Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Runs the INSTRUCTIONS event on a pool thread and waits for it, because GetChildView
        /// needs the pair before it returns the row. Data of any type other than
        /// Dictionary&lt;string, string&gt; becomes null, and the adapter's indexing then throws
        /// into its catch.
        /// </summary>
        public Dictionary<string, string> GetCustomerInstruction(Delivery objDelivery)
        {
            return Task.Run(async () =>
            {
                return await GetController().ProcessUserEvent((int)LNGController.PROCESS.TRIP_PREVIEW, (int)TripPreviewTileloader.USEREVENT.INSTRUCTIONS, objDelivery);
            }).GetAwaiter().GetResult().Data as Dictionary<string, string>;
        }
    }
    

    /// <summary>
    /// One group per delivery with one child each; ids are positions, and GetGroup and GetChild
    /// return the delivery's id. isSingleDelivery decides which activity type the context is cast
    /// to when instructions are fetched.
    /// </summary>
    public class DeliveryPreviewListAdapter : BaseExpandableListAdapter
    {
        Activity context;
        bool isSingleDelivery;
        List<Delivery> tripDelivery = new List<Delivery>();

        /// <summary>
        /// Raised by a header's info button with that delivery's id; TripPreview handles it by
        /// sending CONFIRM.
        /// </summary>
        public event EventHandler<EventArgsHandlerForFragment> infoActionSettings;

        public DeliveryPreviewListAdapter(Activity context, List<Delivery> tripDelivery, bool isSingleDelivery = false)
        {
            this.context = context;
            this.tripDelivery = tripDelivery;
            this.isSingleDelivery = isSingleDelivery;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return tripDelivery[groupPosition].id;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return 1;
        }

        /// <summary>
        /// Inflates a new row on every call, finds the first delivery with the group's id and hides
        /// the instruction text and its line before asking the host for the pair. The context must
        /// be a DeliveryCustomerPreview when isSingleDelivery is true and a TripPreview otherwise;
        /// for any other type the as cast yields null and the call throws into the catch.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                int trip_delivery_id = (int)GetGroup(groupPosition);
                Delivery delivery = tripDelivery.Where(s => s.id == trip_delivery_id).FirstOrDefault();

                convertView = View.Inflate(context, Resource.Layout.ExpandableListPreviewDetails, null);
                TextView tvSpecialInstructions = convertView.FindViewById<TextView>(Resource.Id.tvSpecialInstructionCount);
                TextView tvCustomerDetails = convertView.FindViewById<TextView>(Resource.Id.tvCustomerDetails);
                View vSpecialInstructionLine = convertView.FindViewById<View>(Resource.Id.vLine);
                tvSpecialInstructions.Visibility = ViewStates.Gone;
                vSpecialInstructionLine.Visibility = ViewStates.Gone;
                Dictionary<string, string> instructionPair = new Dictionary<string, string>();
                if (isSingleDelivery)
                {
                    instructionPair = (context as DeliveryCustomerPreview).GetCustomerInstruction(delivery);
                }
                else
                {
                    instructionPair = (context as TripPreview).GetCustomerInstruction(delivery);
                }
                // The pair must hold SpecialInstruction and CustomerDetails keys; a blank or
                // whitespace-only instruction leaves the text and line Gone.
                if (!string.IsNullOrWhiteSpace(instructionPair["SpecialInstruction"]))
                {
                    tvSpecialInstructions.Visibility = ViewStates.Visible;
                    vSpecialInstructionLine.Visibility = ViewStates.Visible;
                    tvSpecialInstructions.Text = Convert.ToString(instructionPair["SpecialInstruction"]);
                }
                // CustomerDetails is shown only for a delivery with customer info; otherwise the
                // text keeps its layout value.
                if (delivery.customerInfo != null)
                {
                    tvCustomerDetails.Text = Convert.ToString(instructionPair["CustomerDetails"]);
                }

                convertView.Invalidate();
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetChildView").Error(ex, "Exception");
            }
            return convertView;
        }

        public override int GroupCount
        {
            get
            {
                return tripDelivery.Count;
            }
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return tripDelivery[groupPosition].id;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                int trip_delivery_id = (int)GetGroup(groupPosition);

                Delivery item = tripDelivery.Where(s => s.id == trip_delivery_id).FirstOrDefault();
                // Recorded before inflating, because it decides below whether the info click
                // handler is added.
                bool isNewView = convertView == null;
                if (convertView == null)
                    convertView = context.LayoutInflater.Inflate(Resource.Layout.ExpandableListPreviewHeader, null);

                // Both typefaces are loaded from assets on every header bind.
                Typeface buttonFont = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                Typeface textFont = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIAL.TTF");

                TextView tvCustomerName = convertView.FindViewById<TextView>(Resource.Id.tvListPreviewCustomerName);
                TextView tvDeliveryNo = convertView.FindViewById<TextView>(Resource.Id.tvListPreviewDeliveryNo);

                ImageButton inActiveSpecialInstructionBtn = convertView.FindViewById<ImageButton>(Resource.Id.ibtnInsIndNotAvailable);
                ImageButton activeSpecialInstructionBtn = convertView.FindViewById<ImageButton>(Resource.Id.ibtnSceSpecialInsIndicatorBtn);
                View infoBtn = convertView.FindViewById<ImageButton>(Resource.Id.ibtnInfoIndicatorBtn);
                TextView tvProductioQuantityText = convertView.FindViewById<TextView>(Resource.Id.tvPreviewProductionQuantitySymbol);

                infoBtn.Focusable = false;
                // Priority 0 or less hides the quantity symbol. A positive priority is matched
                // against the LiMATrip DeliveryPriorityFlag setting, a semicolon list: with "1;3",
                // priority 3 shows the symbol and priority 2 hides it. A blank setting leaves the
                // visibility as it was, which on a recycled header is the previous delivery's
                // state.
                if (item.priority > 0)
                {

                    var prioritySettings = new ConfigurationController().checkByKeyInSection("LiMATrip", "DeliveryPriorityFlag");
                    if (!string.IsNullOrWhiteSpace(prioritySettings))
                    {
                        if (prioritySettings.Split(';').Any(x => x.Equals(Convert.ToString(item.priority))))
                        {
                            tvProductioQuantityText.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            tvProductioQuantityText.Visibility = ViewStates.Invisible;
                        }
                    }
                }
                else
                {
                    tvProductioQuantityText.Visibility = ViewStates.Invisible;

                }

                // Both indicators start invisible on each bind so a recycled header does not keep
                // the previous delivery's state, and non-focusable so the header row still takes
                // clicks.
                activeSpecialInstructionBtn.Focusable = false;
                activeSpecialInstructionBtn.Visibility = ViewStates.Invisible;
                inActiveSpecialInstructionBtn.Focusable = false;
                inActiveSpecialInstructionBtn.Visibility = ViewStates.Invisible;

                if (item.customerInfo != null)
                {
                    tvCustomerName.Text = item.customerInfo.name1;
                }
                tvDeliveryNo.Text = item.delivery_number;

                // A delivery with delivery text gets bold fonts and the active indicator;
                // otherwise it gets the regular font.
                if (item.deliveryText != null && item.deliveryText.Count > 0)
                {
                    tvCustomerName.Typeface = buttonFont;
                    tvDeliveryNo.Typeface = buttonFont;
                    activeSpecialInstructionBtn.Visibility = ViewStates.Visible;
                }
                else
                {
                    tvCustomerName.Typeface = textFont;
                    tvDeliveryNo.Typeface = textFont;
                    activeSpecialInstructionBtn.Visibility = ViewStates.Invisible;
                }
                // There is no else branch here, because the reset above has already hidden this
                // indicator.
                if (item.MemoFlag)
                {
                    inActiveSpecialInstructionBtn.Visibility = ViewStates.Visible;
                }
                // The info handler is added once per inflated header and reads the delivery id
                // from the button's tag, which each rebind updates.
                infoBtn.Tag = item.id;
                if (isNewView)
                {
                    infoBtn.Click += (s, e) =>
                    {
                        infoActionSettings?.Invoke(this, new EventArgsHandlerForFragment { Id = (int)((View)s).Tag });
                    };
                }

                tvCustomerName.Click += (s, e) =>
                {
                    // The dialog with the full name appears only when the last line is ellipsized,
                    // that is, when GetEllipsisCount for line LineCount - 1 is above zero.
                    int maxLines = tvCustomerName.LineCount;
                    if (tvCustomerName.Layout.GetEllipsisCount(maxLines - 1) > 0)
                    {
                        var stringBuilder = new System.Text.StringBuilder();
                        stringBuilder.Append(tvCustomerName.Text);
                        string alertMessage = stringBuilder.ToString();
                        AlertDialog.Builder alert = new AlertDialog.Builder(convertView.Context);
                        alert.SetMessage(alertMessage);
                        alert.Create();
                        alert.Show();
                    }
                };

                LinearLayout tripPreviewHeader = (LinearLayout)convertView.FindViewById(Resource.Id.listHeader);
                Color Onclickcolor = new Color(167, 180, 183);
                Color Defaultcolor = new Color(228, 236, 238);
                // Expanded headers take the darker colour (167, 180, 183), collapsed ones the
                // lighter (228, 236, 238).
                if (isExpanded)
                {
                    tripPreviewHeader.SetBackgroundColor(Onclickcolor);
                }
                else
                {
                    tripPreviewHeader.SetBackgroundColor(Defaultcolor);
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger("GetGroupView").Error(ex, "Exception");
            }
            return convertView;
        }
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        /// <summary>
        /// Ids are list positions, so they are not reported as stable.
        /// </summary>
        public override bool HasStableIds
        {
            get { return false; }
        }
    }
}
