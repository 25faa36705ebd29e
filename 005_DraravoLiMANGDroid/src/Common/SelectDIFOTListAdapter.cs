/*
 * Drives a two-group expandable list of reason codes: group 0 shows the most used codes and group
 * 1 shows all codes, each row a checkbox with the code's description. Only one row across both
 * groups stays checked. The click handlers uncheck the previous checkbox, store the new pick's
 * group and row in shared fields, and send the picked code, or null, to the owning
 * SelectDifotLayout through UpdateReasonCode. GetChildView reads those same fields to re-check a
 * recycled row that matches the pick. An empty group shows one grey placeholder row with its
 * checkbox hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid.Common
{
    [Activity(Label = "SelectDIFOTListAdapter")]
    public class SelectDIFOTListAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Header titles; their count is the group count, but children are only built for groups 0
        /// and 1.
        /// </summary>
        private List<string> listDataHeader;
        /// <summary>
        /// Codes shown in group 1; GetChild and the row views index it by child position.
        /// </summary>
        private List<ReasonCodeModel> allDifotCodes;
        /// <summary>
        /// Codes shown in group 0; indexed the same way as allDifotCodes.
        /// </summary>
        private List<ReasonCodeModel> mostUsedcodes;
        private Activity activity;
        /// <summary>
        /// Checkbox of the last clicked row. The next click on a different row unchecks it, and
        /// GetChildView reads its Checked state before restoring a pick.
        /// </summary>
        private CheckBox LastChildCheckBox = null;
        /// <summary>
        /// Bold font loaded once per adapter and used only for the group header titles.
        /// </summary>
        private Typeface customFontTypeMed = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");

        /// <summary>
        /// Row index of the last checked child, or -1 before any pick. The group of that pick is
        /// kept in lastSelectedGroup.
        /// </summary>
        private int lastSelectedRow = -1;
        /// <summary>
        /// 0 when the last pick came from the most used group, 1 when it came from all codes.
        /// </summary>
        private int lastSelectedGroup = -1;
        /// <summary>
        /// Receives each picked code, or null on uncheck, through UpdateReasonCode.
        /// </summary>
        SelectDifotLayout selectDifotLayout;

        /// <summary>
        /// The lists are kept by reference, and counts and rows are read from them on every call.
        /// The activity is used only for its LayoutInflater.
        /// </summary>
        public SelectDIFOTListAdapter(SelectDifotLayout context, List<string> listDataHeader, List<ReasonCodeModel> allDifotCodes,
           List<ReasonCodeModel> mostUsedcodes, Activity activity)
        {
            this.selectDifotLayout = context;
            this.listDataHeader = listDataHeader;
            this.mostUsedcodes = mostUsedcodes;
            this.allDifotCodes = allDifotCodes;
            this.activity = activity;
        }
        public override int GroupCount
        {
            get
            {
                return listDataHeader.Count;
            }
        }

        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the code string as a Java object. An index past the list throws; the exception
        /// is logged and an empty string comes back. That happens for the placeholder row 0 of an
        /// empty group. A group other than 0 or 1 also gives an empty string.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            string reasonCode = string.Empty;
            try
            {
                if (groupPosition == 0) //most used code
                    reasonCode = mostUsedcodes[childPosition].reasonCode;
                else if (groupPosition == 1) //all codes
                    reasonCode = allDifotCodes[childPosition].reasonCode;
            }
            catch (Exception ex)
            {
                Draravo.LiMA_NG.Common.NGLog.Logger().Error(ex, ex.Message);
            }

            return reasonCode;
        }

        /// <summary>
        /// The id is only the row index, so the same id appears in both groups; HasStableIds
        /// returns false.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        /// <summary>
        /// Never returns less than 1, so an empty group still has its placeholder row. For example,
        /// an empty mostUsedcodes gives 1 and twelve all codes give 12. Groups past 1 also get 1.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            int count = 0;
            if (groupPosition == 0)  //most used code
                count = mostUsedcodes.Count();
            else if (groupPosition == 1)  //all codes
                count = allDifotCodes.Count();

            return count > 0 ? count : 1;
        }

        /// <summary>
        /// Reuses convertView when one is given and otherwise inflates the child layout, then fills
        /// it for the group. Any exception is logged and the view as built so far is returned.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                if (groupPosition == 0)    //most used code
                {
                    if (mostUsedcodes.Count > 0)
                    {
                        convertView = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.SelectDifot_itemchild, null);

                        TextView reasonDescription = convertView.FindViewById<TextView>(Resource.Id.SelectDifotreasonDescription);
                        reasonDescription.Text = mostUsedcodes[childPosition].description;
                        reasonDescription.SetTextColor(Color.Black);

                        var reasonDecisionCheckbox = convertView.FindViewById<CheckBox>(Resource.Id.SelectdifotCheckbox);

                        // Visibility and check are reset because a recycled view may come from a
                        // placeholder row or from a checked row.
                        reasonDecisionCheckbox.Visibility = ViewStates.Visible;
                        reasonDecisionCheckbox.Checked = false;
                        // Both handlers are removed before one is added, so a recycled checkbox
                        // keeps a single handler and runs the click logic once.
                        reasonDecisionCheckbox.Click -= MostUsedChildCheckBox_Click;
                        reasonDecisionCheckbox.Click -= AllDIFOTChildCheckBox_Click;
                        reasonDecisionCheckbox.Click += MostUsedChildCheckBox_Click;

                        // The click handler gets only the sender, so the row index and row view
                        // travel in this holder on the checkbox Tag.
                        DifotitemViewHolder difotViewHolder = new DifotitemViewHolder();
                        difotViewHolder.DifotPosition = childPosition;
                        difotViewHolder.convertView = convertView;
                        reasonDecisionCheckbox.Tag = difotViewHolder;

                        // The row Tag holds the description view, which is written again below;
                        // ReasonCode is left null.
                        ReasonHolder reasonHolder = new ReasonHolder();
                        reasonHolder.ReasonCode = null;
                        reasonHolder.Description = reasonDescription;
                        convertView.Tag = reasonHolder;

                        // Restores the check only when this group and index match the last pick and
                        // that checkbox is still checked.
                        if (LastChildCheckBox != null && lastSelectedRow != -1 && lastSelectedRow == childPosition && lastSelectedGroup == groupPosition && LastChildCheckBox.Checked)
                        {
                            // Only the checkbox of the current pick is restored. Every other row
                            // stays unchecked from the reset above.
                            reasonDecisionCheckbox.Checked = true;
                        }
                        ((ReasonHolder)convertView.Tag).Description.Text = mostUsedcodes[childPosition].description;
                    }
                    else
                    {
                        // Placeholder row: the checkbox is hidden and a grey message from
                        // resources takes the place of a description.
                        convertView = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.SelectDifot_itemchild, null);

                        TextView reasonDescription = convertView.FindViewById<TextView>(Resource.Id.SelectDifotreasonDescription);

                        var reasonDecisionCheckbox = convertView.FindViewById<CheckBox>(Resource.Id.SelectdifotCheckbox);
                        reasonDecisionCheckbox.Visibility = ViewStates.Gone;
                        reasonDescription.SetText(Resource.String.txtNoMostUsedCodes, TextView.BufferType.Normal);
                        reasonDescription.SetTextColor(Color.LightGray);
                    }
                }
                else if (groupPosition == 1) //all codes
                {
                    // Same steps as group 0, reading allDifotCodes instead.
                    if (allDifotCodes.Count > 0)
                    {
                        convertView = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.SelectDifot_itemchild, null);

                        TextView reasonDescription = convertView.FindViewById<TextView>(Resource.Id.SelectDifotreasonDescription);
                        reasonDescription.Text = allDifotCodes[childPosition].description;

                        reasonDescription.SetTextColor(Color.Black);

                        var reasonDecisionCheckbox = convertView.FindViewById<CheckBox>(Resource.Id.SelectdifotCheckbox);

                        reasonDecisionCheckbox.Visibility = ViewStates.Visible;
                        reasonDecisionCheckbox.Checked = false;
                        reasonDecisionCheckbox.Click -= MostUsedChildCheckBox_Click;
                        reasonDecisionCheckbox.Click -= AllDIFOTChildCheckBox_Click;
                        // Group 1 rows get this handler so that a click records group 1 as the
                        // picked group.
                        reasonDecisionCheckbox.Click += AllDIFOTChildCheckBox_Click;

                        DifotitemViewHolder difotViewHolder = new DifotitemViewHolder();
                        difotViewHolder.DifotPosition = childPosition;
                        difotViewHolder.convertView = convertView;
                        reasonDecisionCheckbox.Tag = difotViewHolder;

                        ReasonHolder reasonHolder = new ReasonHolder();
                        reasonHolder.ReasonCode = null;
                        reasonHolder.Description = reasonDescription;
                        convertView.Tag = reasonHolder;

                        // Same restore rule as group 0, checked against group 1.
                        if (LastChildCheckBox != null && lastSelectedRow != -1 && lastSelectedRow == childPosition && lastSelectedGroup == groupPosition && LastChildCheckBox.Checked)
                        {
                            reasonDecisionCheckbox.Checked = true;
                        }
                        ((ReasonHolder)convertView.Tag).Description.Text = allDifotCodes[childPosition].description;
                    }
                    else
                    {
                        // Placeholder for an empty all-codes list, using the txtNoAllCodes
                        // message.
                        convertView = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.SelectDifot_itemchild, null);
                        TextView reasonDescription = convertView.FindViewById<TextView>(Resource.Id.SelectDifotreasonDescription);

                        var reasonDecisionCheckbox = convertView.FindViewById<CheckBox>(Resource.Id.SelectdifotCheckbox);
                        reasonDecisionCheckbox.Visibility = ViewStates.Gone;
                        reasonDescription.SetText(Resource.String.txtNoAllCodes, TextView.BufferType.Normal);
                        reasonDescription.SetTextColor(Color.LightGray);
                    }
                }
            }
            catch (Exception ex)
            {
                Draravo.LiMA_NG.Common.NGLog.Logger().Error(ex, "Exception");
            }

            // convertView can still be null if inflating threw before it was assigned; otherwise a
            // redraw is requested.
            if (convertView != null)
                convertView.Invalidate();
            return convertView;
        }
        /// <summary>
        /// Returns the header title; an index outside listDataHeader throws here and is not caught.
        /// </summary>
        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            var results = listDataHeader[groupPosition];
            return results;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// The title uses the bold font. The header background is RGB (167,180,183) when expanded
        /// and the lighter (228,236,238) when collapsed.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            string headerTitle = (string)GetGroup(groupPosition);
            convertView = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.SelectDifot_itemparent, null);

            LinearLayout header = (LinearLayout)convertView.FindViewById(Resource.Id.itemParent);
            TextView lblListHeader = (TextView)convertView.FindViewById(Resource.Id.iCCLiquidTitle);
            lblListHeader.Typeface = customFontTypeMed;
            lblListHeader.SetText(headerTitle);
            Color expandedBackgroundColor = new Color(167, 180, 183);
            Color collapsedBackgroundColor = new Color(228, 236, 238);
            if (isExpanded)
            {
                header.SetBackgroundColor(expandedBackgroundColor);
            }
            else
            {
                header.SetBackgroundColor(collapsedBackgroundColor);
            }


            return convertView;
        }

        /// <summary>
        /// Returns false for every child; a pick is made through the checkbox click handlers
        /// instead.
        /// </summary>
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return false;
        }

        /// <summary>
        /// Unchecks the earlier pick when a different row is clicked, then passes the code of
        /// group 1 at this row to the layout, or null when the click unchecked the row.
        /// </summary>
        void AllDIFOTChildCheckBox_Click(object sender, EventArgs e)
        {
            // By the time this handler runs, Android has already toggled the checkbox's Checked
            // state.
            DifotitemViewHolder difotitemViewHolder = (DifotitemViewHolder)((CheckBox)sender).Tag;

            // Compares index and group, so the same index in the other group counts as a
            // different row.
            if (lastSelectedRow != -1 && (lastSelectedRow != difotitemViewHolder.DifotPosition || lastSelectedGroup != 1))
            {
                // LastChildCheckBox is set in the same handler that sets lastSelectedRow, so it is
                // non-null once lastSelectedRow is not -1.
                LastChildCheckBox.Checked = false;
            }

            // This finds the sender's own checkbox again, through the row view kept in the holder.
            LastChildCheckBox = difotitemViewHolder.convertView.FindViewById<CheckBox>(Resource.Id.SelectdifotCheckbox);

            lastSelectedRow = difotitemViewHolder.DifotPosition;

            lastSelectedGroup = 1;

            // Example: clicking unchecked row 3 checks it and sends the code at allDifotCodes[3].
            // Clicking row 3 again unchecks it and sends null.
            selectDifotLayout.UpdateReasonCode(LastChildCheckBox.Checked ? Convert.ToString(GetChild(1, lastSelectedRow)) : null);

        }

        /// <summary>
        /// Mirrors AllDIFOTChildCheckBox_Click for group 0: it unchecks any other pick and sends
        /// the code from mostUsedcodes, or null.
        /// </summary>
        void MostUsedChildCheckBox_Click(object sender, EventArgs e)
        {
            DifotitemViewHolder difotitemViewHolder = (DifotitemViewHolder)((CheckBox)sender).Tag;

            // Example: last pick row 2 of group 1, then a click on row 2 here. The groups differ,
            // so the old checkbox is unchecked.
            if (lastSelectedRow != -1 && (lastSelectedRow != difotitemViewHolder.DifotPosition || lastSelectedGroup != 0))
            {
                LastChildCheckBox.Checked = false;
            }

            LastChildCheckBox = difotitemViewHolder.convertView.FindViewById<CheckBox>(Resource.Id.SelectdifotCheckbox);            
            lastSelectedRow = difotitemViewHolder.DifotPosition;

            lastSelectedGroup = 0;

            // Sends the most used code at the picked row while checked, and null after an uncheck.
            selectDifotLayout.UpdateReasonCode(LastChildCheckBox.Checked ? Convert.ToString(GetChild(0, lastSelectedRow)) : null);
        }
    }
}
