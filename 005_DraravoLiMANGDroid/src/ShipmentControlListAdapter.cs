/*
 * Feeds an expandable list with a shipment's items in two groups: position 0 for items with is_icc
 * 1 and position 1 for is_icc 0. It also tracks which rows the user marks for deletion. Each row's
 * key comes from SelectionKey; GetChild returns it and the selection lists hold it, so the owning
 * activity can read the lists directly. A long press outside edit mode shows the activity's delete
 * button, turns edit mode on and selects that row. After that, taps and checkbox clicks toggle
 * rows, and each toggle redraws the list so the checkboxes follow the lists.
 */
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Items of the shipment being checked, in two groups: serialized cylinders (one row per
    /// barcode) and non-serialized materials (one row per material and stock type). A long press
    /// starts edit mode, which shows the screen's delete button; a tap then selects or deselects a
    /// row. The selections are in the form the controller's delete expects: a barcode for ICC,
    /// "material,stock type" for NICC.
    /// </summary>
    public class ShipmentControlListAdapter : BaseExpandableListAdapter
    {
        private readonly ShipmentControlProcessingActivity context;
        /// <summary>
        /// The header totals are passed in rather than computed from the items, so the headers show
        /// whatever the caller counted.
        /// </summary>
        private readonly int iccTotalCount;
        private readonly float niccTotalQuantity;
        private readonly List<InventoryItem> iccItems;
        private readonly List<InventoryItem> niccItems;

        /// <summary>
        /// True while rows are being selected for deletion.
        /// </summary>
        public bool editableMode;

        /// <summary>
        /// Holds the barcodes of selected ICC rows; ToggleSelection removes before it adds, so a
        /// key never appears twice.
        /// </summary>
        public List<string> selectionListICC = new List<string>();

        /// <summary>
        /// Holds the selected NICC keys as material and stock type joined by a comma; material 4711
        /// with stock type 2 gives "4711,2".
        /// </summary>
        public List<string> selectionListNICC = new List<string>();

        public ShipmentControlListAdapter(ShipmentControlProcessingActivity context, int iccTotalCount, float niccTotalQuantity, ShipmentInventory shipmentData)
        {
            this.context = context;
            this.iccTotalCount = iccTotalCount;
            this.niccTotalQuantity = niccTotalQuantity;
            // A null shipment or item list gives two empty groups. Items with an is_icc other than
            // 0 or 1 fall into neither group.
            List<InventoryItem> items = shipmentData?.shipmentItems ?? new List<InventoryItem>();
            iccItems = items.Where(item => item.is_icc == 1).ToList();
            niccItems = items.Where(item => item.is_icc == 0).ToList();
        }

        /// <summary>
        /// Any position other than 0 maps to the NICC group, here and in GroupSelection.
        /// </summary>
        private List<InventoryItem> GroupItems(int groupPosition)
        {
            return groupPosition == 0 ? iccItems : niccItems;
        }

        private List<string> GroupSelection(int groupPosition)
        {
            return groupPosition == 0 ? selectionListICC : selectionListNICC;
        }

        /// <summary>
        /// Two NICC items with the same material and stock type share one key, so selecting one row
        /// checks both.
        /// </summary>
        private static string SelectionKey(int groupPosition, InventoryItem item)
        {
            return groupPosition == 0 ? item.barcode : item.material_number + "," + item.stock_type;
        }

        public override int GroupCount
        {
            get { return 2; }
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return context.Resources.GetString(groupPosition == 0 ? Resource.String.ICC : Resource.String.NonICC);
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return GroupItems(groupPosition).Count;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return SelectionKey(groupPosition, GroupItems(groupPosition)[childPosition]);
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override bool HasStableIds
        {
            // Child ids are plain positions, which move when the items change, so they are not
            // reported as stable.
            get { return false; }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                // Headers reuse a recycled view. The ICC header shows the count and the NICC
                // header the formatted total quantity.
                convertView = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.shipment_control_list_header, null);
                convertView.FindViewById<TextView>(Resource.Id.tvShipmentGroupHeader).Text = (string)GetGroup(groupPosition);
                convertView.FindViewById<TextView>(Resource.Id.tvShipmentGroupCount).Text = groupPosition == 0
                    ? iccTotalCount.ToString(CultureInfo.InvariantCulture)
                    : CommonBase.GetFormatedQuantity(niccTotalQuantity.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetGroupView").Error(ex, "Exception");
            }
            return convertView;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                InventoryItem item = GroupItems(groupPosition)[childPosition];
                string key = SelectionKey(groupPosition, item);
                // Each call inflates a new row instead of reusing convertView, so the handlers
                // attached below do not pile up on a recycled view.
                convertView = context.LayoutInflater.Inflate(Resource.Layout.shipment_control_list_item, null);

                convertView.FindViewById<TextView>(Resource.Id.tvShipmentItemNumber).Text = groupPosition == 0 ? item.barcode : item.material_number;
                convertView.FindViewById<TextView>(Resource.Id.tvShipmentItemDescription).Text = item.material_text;
                convertView.FindViewById<TextView>(Resource.Id.tvShipmentItemQuantity).Text = CommonBase.GetFormatedQuantity(item.quantity.ToString(CultureInfo.InvariantCulture));
                // A stock type outside the StockType enum shows an empty label rather than a
                // number.
                convertView.FindViewById<TextView>(Resource.Id.tvShipmentItemStockType).Text = Enum.IsDefined(typeof(StockType), item.stock_type)
                    ? ((StockType)item.stock_type).ToString()
                    : string.Empty;

                CheckBox selected = convertView.FindViewById<CheckBox>(Resource.Id.cbShipmentItemSelected);
                // The checkbox is visible only in edit mode, and its checked state reflects
                // whether this row's key is in its group's selection list.
                selected.Visibility = editableMode ? ViewStates.Visible : ViewStates.Gone;
                selected.Checked = GroupSelection(groupPosition).Contains(key);

                // A long press both enters edit mode and selects the pressed row; once in edit
                // mode, a long press does nothing.
                convertView.LongClick += (s, e) =>
                {
                    if (!editableMode)
                    {
                        StartEditMode();
                        ToggleSelection(groupPosition, key);
                    }
                };
                // This handler ignores plain taps outside edit mode.
                convertView.Click += (s, e) =>
                {
                    if (editableMode)
                    {
                        ToggleSelection(groupPosition, key);
                    }
                };
                // The checkbox toggles the same key; its checked state is then set again from the
                // list when NotifyDataSetChanged redraws the row.
                selected.Click += (s, e) => ToggleSelection(groupPosition, key);
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetChildView").Error(ex, "Exception");
            }
            return convertView;
        }

        /// <summary>
        /// Shows the delete button and the back arrow that leaves edit mode, as the screen's
        /// CanelEditMode undoes.
        /// </summary>
        private void StartEditMode()
        {
            // The flag is set first, so rows drawn on the next redraw show their checkboxes.
            editableMode = true;
            context.btn_Delete.Visibility = ViewStates.Visible;
            context.ActionBar?.SetHomeAsUpIndicator(Resource.Drawable.backbutton_black);
        }

        private void ToggleSelection(int groupPosition, string key)
        {
            List<string> selection = GroupSelection(groupPosition);
            // Remove returns false when the key was absent, and the toggle then adds it; otherwise
            // the key has just been removed.
            if (!selection.Remove(key))
            {
                selection.Add(key);
            }
            // Redrawing rebuilds every row, so the checkboxes of rows that share a key, and those
            // just made visible, match the lists.
            NotifyDataSetChanged();
        }
    }
}
