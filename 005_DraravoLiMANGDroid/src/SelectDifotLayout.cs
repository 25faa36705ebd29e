/*
 * Shows a dialog fragment where one reason code is picked from an expandable list with a most used
 * group and an all reasons group, then applied through the item adapter. NewInstance stores the
 * item adapter, both reason lists and the activity. OnCreate builds the two group headers.
 * OnCreateView hands this fragment to SelectDIFOTListAdapter, and UpdateReasonCode keeps the
 * current pick in SelctdCode. Only one group stays open at a time. Apply sends the stored code and
 * the check-all state to UpdateReasonCodeForAllItems, then closes.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    public class SelectDifotLayout : LNGFragment
    {
        private CheckBox btnCheckAll;
        private DifotItemAdapter difotItemAdapter;
        /// <summary>
        /// Code of the current pick; empty means nothing is chosen, and then Apply shows a prompt
        /// instead of applying.
        /// </summary>
        private string SelctdCode;
        private List<string> listDataHeader;
        private Common.SelectDIFOTListAdapter listAdapter;
        private ExpandableListView expListView;
        int expListViewRightPosition;
        public List<ReasonCodeModel> reasonCodeModel { get; set; }
        private List<ReasonCodeModel> mostUsed { get; set; }

        /// <summary>
        /// Index of the open group: 0 is most used and 1 is all reasons, matching the header order
        /// built in OnCreate.
        /// </summary>
        private int expandedGroup;
        /// <summary>
        /// Group that was open before the latest expand, so the expand handler knows which one to
        /// collapse.
        /// </summary>
        private int previousGroup;
        Activity activity;
        public SelectDifotLayout()
        {
            SelctdCode = string.Empty;
        }

        /// <summary>
        /// Stores the adapter, both lists and the activity on the instance it is called on, and
        /// returns a new fragment that carries only the bundle as its arguments.
        /// </summary>
        public SelectDifotLayout NewInstance(Bundle bundle, List<ReasonCodeModel> dataModel, DifotItemAdapter adapter,List<ReasonCodeModel> mostUsed, Activity activity)
        {
            difotItemAdapter = adapter;
            reasonCodeModel = dataModel;
            this.mostUsed = mostUsed;
            this.activity = activity;
            var fragment = new SelectDifotLayout { Arguments = bundle };
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // Header order fixes the group indices that ExpandSection and the expand handler
                // rely on: 0 for most used, 1 for all reasons.
                listDataHeader = new List<string>();
                listDataHeader.Add(Resources.GetString(Resource.String.most_used));
                listDataHeader.Add(Resources.GetString(Resource.String.all_reasons));


                SetStyle(Android.App.DialogFragmentStyle.NoFrame, Resource.Style.lge_theme_fragment);
            }
            catch (Exception ex)
            {
                ex.Logger()
                  .Error(ex, "Exception");
            }


        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();
                // The dialog takes the full screen width and the screen height less 150 pixels; on
                // a 1080 by 1920 screen it is 1080 by 1770.
                Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, (Resources.DisplayMetrics.HeightPixels) - 150);

            }
            catch (Exception ex)
            {
                ex.Logger()
                  .Error(ex, "Exception");
            }

        }


        /// <summary>
        /// Opens most used first when that list has entries, otherwise all reasons. Both trackers
        /// get the same index, so the first expand of the other group collapses this one.
        /// </summary>
        void ExpandSection()
        {
            if (mostUsed.Count > 0)
            {
                expandedGroup = previousGroup = 0;
            }
            else
            {
                expandedGroup = previousGroup = 1;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var v = inflater.Inflate(Resource.Layout.update_difot_possible, container, false);
            try
            {
                expListView = v.FindViewById<ExpandableListView>(Resource.Id.diotlist);
                // The list takes focus only when none of its children want it, so focusable
                // content inside the rows keeps its focus.
                expListView.DescendantFocusability = DescendantFocusability.AfterDescendants;
                ExpandSection();
                // The item adapter shows this same fragment each time; its new list has no pick.
                SelctdCode = string.Empty;
                listAdapter = new  Common.SelectDIFOTListAdapter(this, listDataHeader, reasonCodeModel, mostUsed, activity);
                listAdapter.NotifyDataSetChanged();
                expListView.SetAdapter(listAdapter);
                // This runs before FnClickEvents adds the expand handler, so the first expand does
                // not pass through that handler.
                expListView.ExpandGroup(expandedGroup);
                // Draws the group indicator between 200 and 100 pixels from the right edge; on a
                // 1080-pixel-wide screen that is from 880 to 980.
                expListView.SetIndicatorBoundsRelative(Resources.DisplayMetrics.WidthPixels - 200, Resources.DisplayMetrics.WidthPixels - 100);                
                FnClickEvents();

                var myToolbar = (LinearLayout)v.FindViewById(Resource.Id.btm_detials_popup);

                var backbtn = myToolbar.FindViewById<ImageButton>(Resource.Id.bx_al_back);

                backbtn.Click += (sender, e)=>
                {
                    FinishFragment();
                };
                var dalog = v.FindViewById<Button>(Resource.Id.deli_scan);

                dalog.Click += BtnApply_Click;

                var cncl = v.FindViewById<Button>(Resource.Id.deli_close);

                cncl.Click += (sender, e) =>
                {
                    FinishFragment();
                };

                btnCheckAll = v.FindViewById<CheckBox>(Resource.Id.checkboxall);
            }

            catch (Exception ex)
            {
                ex.Logger()
                  .Error(ex, "Exception");
            }
           
            return v;
        }

        /// <summary>
        /// Clears the adapter's isFragmentOpen flag before finishing with no result; back and
        /// cancel both close through here.
        /// </summary>
        private void FinishFragment()
        {
            difotItemAdapter.isFragmentOpen = false;
            Finish(null);
        }

        /// <summary>
        /// With no pick it shows the select-reason message and the dialog stays open.
        /// </summary>
        private void BtnApply_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(SelctdCode))
            {
                ShowPopupOk(Resource.String.sel_reason_msg, null);
            }
            else
            {
                difotItemAdapter.UpdateReasonCodeForAllItems(SelctdCode, btnCheckAll.Checked);
                FinishFragment();
            }
        }

        /// <summary>
        /// Makes the list an accordion: expanding a group other than the open one collapses the
        /// open one, and then both trackers move to the new group.
        /// </summary>
        private void FnClickEvents()
        {
            expListView.GroupExpand += (object sender, ExpandableListView.GroupExpandEventArgs e) =>
            {
                if (e.GroupPosition != previousGroup)
                {
                    expListView.CollapseGroup(previousGroup);
                }

                previousGroup = e.GroupPosition;
                expandedGroup = e.GroupPosition;
            };
        }

        /// <summary>
        /// A null code (the pick unchecked) clears the choice, so Apply asks for a reason again.
        /// </summary>
        public void UpdateReasonCode(string selctdCode)
        {
            if (!string.IsNullOrEmpty(selctdCode))
            {
                SelctdCode = selctdCode;
            }
            else
            {
                SelctdCode = string.Empty;
            }
        }
    }
}
