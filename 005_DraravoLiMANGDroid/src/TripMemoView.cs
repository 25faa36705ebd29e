/*
 * Shows a trip's memos as an expandable list, one group per memo, each with a single child holding
 * the customer line, the memo text and any reply. OnCreate wires the buttons, then awaits the
 * controller's interaction data for the memo process and hands it to ProcessInteractionData. That
 * method fills the count label and the adapter, and stores the group positions that the two expand
 * toggles walk. Continue, add, back and a tap on a memo's alert button go to the controller as
 * event numbers; the alert tap is routed from the adapter through btnInfoClick. ProcessResult
 * closes the screen only when the answer is INTRODUCE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Serilog;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "Draravo.LiMA_NG.Droid", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Icon = "@drawable/icon", MainLauncher = false)]
    public class TripMemoView : LNGActivity
    {
        /// <summary>
        /// The events of this screen, as the trip controller's memo view takes them: 0 continue,
        /// 20 back, 41 add a memo, 42 a memo chosen.
        /// </summary>
        private static class TripMemoViewTileloader
        {
            public enum USEREVENT
            {
                CONTINUE = 0,
                CANCEL = 20,
                ADD = 41,
                MEMOSELECTED = 42
            }
        }

        ExpandableListView expLVTripMemoView;
        TripMemoViewListAdapter listAdapter;
        ImageButton btnExpand;
        /// <summary>
        /// Toggle state for the memo count label: false means its next tap expands the listed
        /// groups.
        /// </summary>
        bool bExpandFlag = false;
        /// <summary>
        /// Toggle state for the arrow button, kept apart from bExpandFlag, so each control flips
        /// only its own state even though both set the arrow image.
        /// </summary>
        bool bExpandatArrFlag = false;

        /// <summary>
        /// Group positions the toggles expand or collapse, replaced from the controller data; the
        /// initial empty list makes the toggles do nothing until data arrives.
        /// </summary>
        List<int> nGroupList = new List<int>();

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // The whole setup sits in one try, so an exception from any step, including the
            // controller call, is logged and leaves the screen partly wired.
            try
            {
                // Window features must be requested before content is set, so this runs ahead of
                // base.OnCreate and SetContentView.
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                // Create your application here
                SetContentView(Resource.Layout.TripMemoView);
                InitializeBurgerMenu(Resource.Id.flDeliveryPreview);//Adding BurgerMenu 

                var fab = FindViewById<Android.Support.Design.Widget.FloatingActionButton>(Resource.Id.fabManualAddMemo);
                fab.Click += FabManualAddMemo_Click;
                btnExpand = FindViewById<ImageButton>(Resource.Id.btnSingleTripSpecialInstructionArrow);
                btnExpand.Click += BtnExpand_Click;
                Button btnContinue = FindViewById<Button>(Resource.Id.btnContinue);
                btnContinue.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnContinue.Click += BtnContinue_Click;
                expLVTripMemoView = FindViewById<ExpandableListView>(Resource.Id.expLVTripMemoView);
                // The list view is looked up before this await because ProcessInteractionData
                // binds the adapter to it; OnCreate is async void, so Android regains control here
                // and the list stays empty until the controller answers.
                ProcessInteractionData(await GetController().GetInteractionData(null, (int)LNGController.PROCESS.TRIP_MEMO_VIEW, 0));
            }
            catch (System.Exception ex)
            {
                NGLog.Logger("OnCreate").Error(ex, "Exception");
            }
        }


        /// <summary>
        /// Reads three entries by key: nGroupList, strMemoCountLable and tripMemoInfo. A missing
        /// key throws out to OnCreate's catch, and a value of another type becomes null through the
        /// as casts.
        /// </summary>
        private void ProcessInteractionData(Dictionary<string, object> data)
        {
            nGroupList = data["nGroupList"] as List<int>;
            TextView btnMemoCountLable = FindViewById<TextView>(Resource.Id.tvMemoCountLable);
            btnMemoCountLable.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
            btnMemoCountLable.Text = data["strMemoCountLable"] as string;
            // The count label acts as a second expand/collapse toggle over the same groups as the
            // arrow button.
            btnMemoCountLable.Click += TvMemoCountLable_Click;
            // The adapter keeps the list it is given, so group positions follow the order of
            // tripMemoInfo.
            listAdapter = new TripMemoViewListAdapter(this, data["tripMemoInfo"] as List<Memo>);
            expLVTripMemoView.SetAdapter(listAdapter);
        }

        private async void FabManualAddMemo_Click(object sender, EventArgs e)
        {
            // ADD carries no data; the answer matters only if it is INTRODUCE.
            ProcessResult(await GetController().ProcessUserEvent((int)LNGController.PROCESS.TRIP_MEMO_VIEW, (int)TripMemoViewTileloader.USEREVENT.ADD, null));
        }

        /// <summary>
        /// Only INTRODUCE is acted on: Data is converted to int and cast to actionResultCode for
        /// Finish, so Data of 5 finishes with the code whose value is 5. Any other result code
        /// leaves the screen open with no feedback.
        /// </summary>
        private void ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.INTRODUCE)
            {
                Finish((ProcessFlowConstants.actionResultCode)Convert.ToInt32(result.Data));
            }
        }

        private async void BtnContinue_Click(object sender, EventArgs e)
        {
            ProcessResult(await GetController().ProcessUserEvent((int)LNGController.PROCESS.TRIP_MEMO_VIEW, (int)TripMemoViewTileloader.USEREVENT.CONTINUE, null));
        }

        /// <summary>
        /// Expands every listed group when the arrow flag is false and collapses them when it is
        /// true, then flips the flag and shows allUp after expanding or arrowsdown after
        /// collapsing. With nGroupList [0, 2] and the flag false, groups 0 and 2 open and the flag
        /// becomes true.
        /// </summary>
        private void BtnExpand_Click(object sender, EventArgs e)
        {
            foreach (var i in nGroupList)
            {
                if (!bExpandatArrFlag)
                {
                    expLVTripMemoView.ExpandGroup(i);
                }
                else
                {
                    expLVTripMemoView.CollapseGroup(i);
                }
            }
            if (bExpandatArrFlag)
            {
                bExpandatArrFlag = false;
                btnExpand.SetImageResource(Resource.Drawable.arrowsdown);
            }
            else
            {
                btnExpand.SetImageResource(Resource.Drawable.allUp);
                bExpandatArrFlag = true;
            }
        }

        /// <summary>
        /// Same toggle as BtnExpand_Click but driven by bExpandFlag; it still sets the arrow image,
        /// so the image follows whichever control was tapped last.
        /// </summary>
        private void TvMemoCountLable_Click(object sender, EventArgs e)
        {
            foreach (var i in nGroupList)
            {
                if (!bExpandFlag)
                {
                    expLVTripMemoView.ExpandGroup(i);
                }
                else
                {
                    expLVTripMemoView.CollapseGroup(i);
                }
            }
            if (bExpandFlag)
            {
                bExpandFlag = false;
                btnExpand.SetImageResource(Resource.Drawable.arrowsdown);
            }
            else
            {
                bExpandFlag = true;
                btnExpand.SetImageResource(Resource.Drawable.allUp);
            }
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);
                // Right and Width are only known after layout, so the bounds are set again on
                // focus change; this puts the group indicator in the rightmost 100 pixels of the
                // list.
                expLVTripMemoView.SetIndicatorBoundsRelative(expLVTripMemoView.Right - 100, expLVTripMemoView.Width);
            }
            catch (System.Exception ex)
            {
                NGLog.Logger("OnWindowFocusChanged").Error(ex, "Exception");
            }
        }

        public async override void OnBackPressed()
        {
            try
            {
                // Sends CANCEL instead of calling base.OnBackPressed, so the screen stays open
                // unless the controller answers INTRODUCE.
                ProcessResult(await GetController().ProcessUserEvent((int)LNGController.PROCESS.TRIP_MEMO_VIEW, (int)TripMemoViewTileloader.USEREVENT.CANCEL, null));

            }
            catch (System.Exception ex)
            {
                NGLog.Logger("OnBackPressed").Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Called by the adapter's alert buttons; forwards the action_flag and itemId dictionary
        /// built in AlertMemo_Click with the MEMOSELECTED event.
        /// </summary>
        public async void btnInfoClick(Dictionary<string, object> data)
        {
            try
            {
                ProcessResult(await GetController().ProcessUserEvent((int)LNGController.PROCESS.TRIP_MEMO_VIEW, (int)TripMemoViewTileloader.USEREVENT.MEMOSELECTED, data));

            }
            catch (System.Exception ex)
            {
                NGLog.Logger("btnInfoClick").Error(ex, "Exception");
            }
        }
    }


    /// <summary>
    /// One group per memo and exactly one child per group; group and child ids are positions, while
    /// GetGroup and GetChild return the memo's id.
    /// </summary>
    public class TripMemoViewListAdapter : BaseExpandableListAdapter
    {
        private TripMemoView activity;
        private List<Memo> tripMemoInfo = new List<Memo>();

        public TripMemoViewListAdapter(TripMemoView context, List<Memo> memoInfo)
        {
            activity = context;
            tripMemoInfo = memoInfo;
        }

        public override int GroupCount
        {
            get { return tripMemoInfo.Count; }
        }

        public override bool HasStableIds
        {
            get { return false; }
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return tripMemoInfo[groupPosition].id;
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
        /// Inflates a fresh row on every call and looks the memo up again by the id from GetGroup,
        /// so with duplicate ids the first memo carrying that id is shown. A null memo or
        /// customerInfo is logged and the partly filled row is returned.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                var jItem = tripMemoInfo.Where(s => s.id == (int)GetGroup(groupPosition)).FirstOrDefault();
                convertView = View.Inflate(activity, Resource.Layout.TripMemoViewList, null);
                TextView tvDeliveryMemoDetails = convertView.FindViewById<TextView>(Resource.Id.memoReplyDetails);
                ImageButton replyBtn = convertView.FindViewById<ImageButton>(Resource.Id.replyMemo);
                // A focusable button inside the row would take focus from the list item and stop
                // row clicks.
                replyBtn.Focusable = false;
                var items = new System.Text.StringBuilder();
                // With name1 "A" and number 17 the text begins "A - 17", then a blank line, then
                // the description.
                items.AppendLine(string.Format("{0} - {1}", jItem.customerInfo.name1, jItem.customerInfo.number));
                items.AppendLine();
                items.AppendLine(jItem.description);
                TextView tvDeliveryDetails = convertView.FindViewById<TextView>(Resource.Id.memoDetails);
                tvDeliveryDetails.Text = items.ToString();
                // Without a reply, the reply text and its button are removed from the layout
                // (Gone), not just hidden.
                if (string.IsNullOrEmpty(jItem.reply_description))
                {
                    tvDeliveryMemoDetails.Visibility = ViewStates.Gone;
                    replyBtn.Visibility = ViewStates.Gone;
                }
                else
                {
                    tvDeliveryMemoDetails.Text = jItem.reply_description;
                    replyBtn.Visibility = ViewStates.Visible;
                }
                convertView.Invalidate();
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetChildView").Error(ex, "Exception");
            }
            return convertView;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return tripMemoInfo[groupPosition].id;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// A recycled header is reused as given and gets the alert handler only when inflated here,
        /// so it keeps a single handler that learns its group through the tag set below.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                var item = tripMemoInfo.Where(s => s.id == (int)GetGroup(groupPosition)).FirstOrDefault();
                if (convertView == null)
                {
                    convertView = activity.LayoutInflater.Inflate(Resource.Layout.TripMemoViewHeader, null);
                    convertView.FindViewById<ImageButton>(Resource.Id.alertMemo).Click += AlertMemo_Click;
                }
                TextView tvCustomerName = convertView.FindViewById<TextView>(Resource.Id.customerName);
                tvCustomerName.Text = item.customerInfo.name1;
                TextView tvPostalCode = convertView.FindViewById<TextView>(Resource.Id.postalCode);
                tvPostalCode.Text = item.customerInfo.postal_code;
                ImageButton alertMemo = convertView.FindViewById<ImageButton>(Resource.Id.alertMemo);
                alertMemo.Focusable = false;
                ImageButton infoMemo = convertView.FindViewById<ImageButton>(Resource.Id.infoMemo);
                infoMemo.Focusable = false;
                // The chain that follows always sets both images and so decides the final icons: a
                // reply gives alertmemo with Chat, otherwise action_flag 2 gives alertmemo with
                // Check, otherwise Magnifier with Info.
                if (item.action_flag == 2)
                {
                    alertMemo.SetImageResource(Resource.Drawable.alertmemo);
                    infoMemo.SetImageResource(Resource.Drawable.Check);
                }
                //Check if the memo has a reply
                if (!string.IsNullOrEmpty(item.reply_description))
                {
                    alertMemo.SetImageResource(Resource.Drawable.alertmemo);
                    infoMemo.SetImageResource(Resource.Drawable.Chat);
                }
                else if (item.action_flag == 2)
                {
                    alertMemo.SetImageResource(Resource.Drawable.alertmemo);
                    infoMemo.SetImageResource(Resource.Drawable.Check);
                }
                else
                {
                    alertMemo.SetImageResource(Resource.Drawable.Magnifier);
                    infoMemo.SetImageResource(Resource.Drawable.Info);
                }

                // The handler is attached once at inflate; the tag carries the currently bound group.
                alertMemo.Tag = groupPosition;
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
        /// Turns the tag back into a group position, reads that group's memo id and takes the first
        /// memo with that id. With tag 3 and tripMemoInfo[3].id 58, it sends action_flag and itemId
        /// 58.
        /// </summary>
        private void AlertMemo_Click(object sender, EventArgs e)
        {
            var item = tripMemoInfo.Where(s => s.id == (int)GetGroup((int)((View)sender).Tag)).FirstOrDefault();
            Dictionary<string, object> itemData = new Dictionary<string, object>
            {
                {"action_flag", item.action_flag},
                {"itemId", item.id}
            };

            activity.btnInfoClick(itemData);
        }
    }
}
