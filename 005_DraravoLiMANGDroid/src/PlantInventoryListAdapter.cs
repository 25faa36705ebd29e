using Android.App;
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
    /// Counted stock of an inventory, in groups: group 0 holds the serialized cylinders (one row
    /// per barcode), group 1, when the header list has it, the non-serialized materials (one row
    /// per material with its quantity). A long press on a row switches to editable mode, in which a
    /// tap selects or deselects the row: barcodes go to SelectedICC, material numbers to
    /// SelectedNICC, for the host's delete. plantActionSettings tells the host when the mode
    /// changes.
    /// </summary>
    public class PlantInventoryListAdapter : BaseExpandableListAdapter
    {
        private readonly Activity context;
        private readonly List<string> listDataHeader;
        private readonly List<InventoryItem> iccItems;
        private readonly List<InventoryItem> niccItems;
        private readonly int iccCount;
        private readonly float niccQuantity;

        /// <summary>
        /// In an audit the non-serialized quantities are shown with their unit of measure.
        /// </summary>
        private readonly bool isAudit;

        private bool editableMode;

        public event EventHandler<EventArgsHandlerForFragment> plantActionSettings;

        public List<string> SelectedICC { get; } = new List<string>();

        public List<string> SelectedNICC { get; } = new List<string>();

        public PlantInventoryListAdapter(Activity context, List<string> listDataHeader, List<InventoryItem> items, int iccCount, float niccQuantity, bool isAudit = false)
        {
            this.context = context;
            this.listDataHeader = listDataHeader;
            this.iccCount = iccCount;
            this.niccQuantity = niccQuantity;
            this.isAudit = isAudit;
            iccItems = items.Where(item => item.is_icc == 1).ToList();
            niccItems = items.Where(item => item.is_icc == 0).ToList();
        }

        /// <summary>
        /// Leaving editable mode does not clear the selections; the host clears them.
        /// </summary>
        public bool bEditableMode
        {
            get { return editableMode; }
            set
            {
                if (editableMode != value)
                {
                    editableMode = value;
                    plantActionSettings?.Invoke(this, new EventArgsHandlerForFragment { bEditableMode = value });
                    NotifyDataSetChanged();
                }
            }
        }

        private List<InventoryItem> GroupItems(int groupPosition)
        {
            return groupPosition == 0 ? iccItems : niccItems;
        }

        private List<string> GroupSelection(int groupPosition)
        {
            return groupPosition == 0 ? SelectedICC : SelectedNICC;
        }

        /// <summary>
        /// A serialized row is identified by its barcode, a non-serialized one by its material
        /// number.
        /// </summary>
        private static string SelectionKey(int groupPosition, InventoryItem item)
        {
            return groupPosition == 0 ? item.barcode : item.material_number;
        }

        public override int GroupCount
        {
            get { return listDataHeader.Count; }
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return listDataHeader[groupPosition];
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
                convertView = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.plant_inventory_list_header, null);
                convertView.FindViewById<TextView>(Resource.Id.tvInventoryGroupHeader).Text = listDataHeader[groupPosition];
                // The serialized group counts cylinders, the other one adds up quantities.
                convertView.FindViewById<TextView>(Resource.Id.tvInventoryGroupCount).Text = groupPosition == 0
                    ? iccCount.ToString(CultureInfo.InvariantCulture)
                    : CommonBase.GetFormatedQuantity(niccQuantity.ToString(CultureInfo.InvariantCulture));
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
                // Rows are not reused, so each one carries only its own handlers.
                convertView = context.LayoutInflater.Inflate(Resource.Layout.plant_inventory_list_item, null);

                convertView.FindViewById<TextView>(Resource.Id.tvInventoryMaterialNumber).Text = item.material_number;
                convertView.FindViewById<TextView>(Resource.Id.tvInventoryMaterialDescription).Text = item.material_text;
                string value = groupPosition == 0
                    ? item.barcode
                    : CommonBase.GetFormatedQuantity(item.quantity.ToString(CultureInfo.InvariantCulture));
                if (groupPosition != 0 && isAudit && !string.IsNullOrEmpty(item.uom))
                {
                    value += " " + item.uom;
                }
                convertView.FindViewById<TextView>(Resource.Id.tvInventoryItemValue).Text = value;

                CheckBox selected = convertView.FindViewById<CheckBox>(Resource.Id.cbInventoryItemSelected);
                selected.Visibility = editableMode ? ViewStates.Visible : ViewStates.Gone;
                selected.Checked = GroupSelection(groupPosition).Contains(key);

                convertView.LongClick += (s, e) =>
                {
                    if (!editableMode)
                    {
                        GroupSelection(groupPosition).Add(key);
                        bEditableMode = true;
                    }
                };
                convertView.Click += (s, e) =>
                {
                    if (editableMode)
                    {
                        ToggleSelection(groupPosition, key);
                    }
                };
                selected.Click += (s, e) => ToggleSelection(groupPosition, key);
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetChildView").Error(ex, "Exception");
            }
            return convertView;
        }

        private void ToggleSelection(int groupPosition, string key)
        {
            List<string> selection = GroupSelection(groupPosition);
            if (!selection.Remove(key))
            {
                selection.Add(key);
            }
            NotifyDataSetChanged();
        }
    }
}
