/*
 * Builds the outer level of a two-level summary list. Each header from _listSummaryParent has
 * exactly one child, and that child is a CustomListView holding a SummaryChildAdapter. Group 0
 * gets the child adapter with the first three totals and isReturn 0. Every other group gets the R
 * totals and isReturn 1. Headers show _sTotalCount for group 0 and _rTotalCount for any other
 * group. _listDataHeader is not shown at this level; it is passed down as the child list's group
 * titles.
 */
using Android.App;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Droid
{
    class SummaryParentAdapter : BaseExpandableListAdapter
    {
        private Activity _context;
        private List<string> _listSummaryParent;
        /// <summary>
        /// Titles for the nested child list's three groups, not for this adapter's groups.
        /// </summary>
        private List<string> _listDataHeader;
        private int _iccTotalCount;
        private int _niccTotalCount;
        private int _hgTotalCount;
        private int _iccRTotalCount;
        private int _niccRTotalCount;
        private int _hgRTotalCount;
        private DirectDeliveryModel _directDelivery;
        private int _sTotalCount;
        private int _rTotalCount;

        public SummaryParentAdapter(Activity context, List<string> listSummaryParent, List<string> listDataHeader, int iccTotalCount, int niccTotalCount, int hgTotalCount, 
                                    int iccRTotalCount, int niccRTotalCount, int hgRTotalCount, DirectDeliveryModel directDelivery, int sTotalCount, int rTotalCount)
        {
            _context = context;
            _listDataHeader = listDataHeader;
            _listSummaryParent = listSummaryParent;
            _iccTotalCount = iccTotalCount;
            _niccTotalCount = niccTotalCount;
            _hgTotalCount = hgTotalCount;
            _iccRTotalCount = iccRTotalCount;
            _niccRTotalCount = niccRTotalCount;
            _hgRTotalCount = hgRTotalCount;
            _directDelivery = directDelivery;
            _sTotalCount = sTotalCount;
            _rTotalCount = rTotalCount;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // The child is a whole nested list, so there is no data object for it and the position
            // is returned.
            return childPosition;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override Android.Views.View GetChildView(int groupPosition, int childPosition,
            bool isLastChild, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            // A fresh nested list and adapter are built on every call, and any recycled
            // convertView is replaced.
            CustomListView expChild = new CustomListView(_context);
            try
            {
                if (groupPosition == 0)
                {
                    // isReturn 0 selects the non-return items in the child adapter's filters.
                    expChild.SetAdapter(new SummaryChildAdapter(_context, _listDataHeader, _iccTotalCount, _niccTotalCount, _hgTotalCount, _directDelivery, 0));
                }
                else
                {
                    // Every group after the first is treated as the return section, using the R
                    // totals and isReturn 1.
                    expChild.SetAdapter(new SummaryChildAdapter(_context, _listDataHeader, _iccRTotalCount, _niccRTotalCount, _hgRTotalCount, _directDelivery, 1));
                }
                expChild.SetGroupIndicator(_context.GetDrawable(Resource.Drawable.list_selector_arrow));
                // The 50 px left padding indents the nested list under its header.
                expChild.SetPadding(50, 0, 0, 0);
                convertView = expChild;
            }
            catch (Exception ex)
            {
                // If building the nested list throws, the convertView that was passed in, possibly
                // null, is returned.
                NGLog.Logger("GetChildView").Error(ex, "Exception");
            }
            return convertView;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // Each header expands to exactly one row, the nested list.
            return 1;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return _listSummaryParent[groupPosition];
        }
        public override int GroupCount
        {
            get
            {
                return _listSummaryParent.Count;
            }
        }
        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }
        public override Android.Views.View GetGroupView(int groupPosition, bool isExpanded, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            try
            {
                string headerTitle = (string)GetGroup(groupPosition);
                // Header views are recycled when available, unlike the child views.
                convertView = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.view_summary_parent_header, null);
                TextView headerTile = (TextView)convertView.FindViewById(Resource.Id.movement_type);
                TextView childCount = (TextView)convertView.FindViewById(Resource.Id.count);

                headerTile.Text = headerTitle;
                // Group 0 shows the total passed in for the first section; any other group shows
                // the return total.
                if (groupPosition == 0)
                {
                    childCount.Text = _sTotalCount.ToString();
                }
                else
                {
                    childCount.Text = _rTotalCount.ToString();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetGroupView").Error(ex, "Exception");
            }
            return convertView;
        }

        public override bool HasStableIds
        {
            get { return false; }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }
    }
}
