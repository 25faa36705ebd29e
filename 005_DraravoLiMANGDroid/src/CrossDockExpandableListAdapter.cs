/*
 * Splits the cross dock delivery's items once, in the constructor, into the cylinder list and the
 * list of other materials. Group position 0 reads the cylinder list and every other position reads
 * the other list, for both row counts and row views. Each row gets a key from SelectionKey, and
 * its check box and click handlers look that key up in the static list of its group.
 * ToggleSelection adds or removes a key and then calls NotifyDataSetChanged, so every visible row
 * is rebuilt and its check box is read again from the lists. The delete and edit buttons it shows
 * are static fields of CrossDockProcessingActivity.
 */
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
    /// Goods loaded for a cross dock, in two groups: the scanned cylinders (material type "i", one
    /// row per barcode) and every other material (one row per item). A long press starts edit mode
    /// and shows the screen's delete button, and for a cylinder also its edit button that resolves
    /// the material of the first selected barcode; a tap then selects or deselects a row. Edit
    /// mode and the selections are shared by the screen, so they live on the class: ICC selections
    /// are barcodes, NICC selections "material number,quantity".
    /// </summary>
    public class CrossDockExpandableListAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Nothing in this class clears it: once a long press sets it, rows stay in edit mode until
        /// other code resets it.
        /// </summary>
        public static bool bEditableMode;

        /// <summary>
        /// Barcodes of the selected cylinder rows. ToggleSelection adds a barcode only when it is
        /// absent, so each one is listed at most once.
        /// </summary>
        public static List<string> SelectedICCItems = new List<string>();

        public static List<string> SelectedNICCItems = new List<string>();

        private readonly Activity context;
        private readonly List<string> listDataHeader;
        private readonly int iccCount;
        /// <summary>
        /// Formatted with the invariant culture before GetFormatedQuantity, so the header count
        /// does not depend on the device's decimal separator.
        /// </summary>
        private readonly float niccCount;
        private readonly List<DeliveryItemActual> iccItems;
        private readonly List<DeliveryItemActual> niccItems;

        public CrossDockExpandableListAdapter(Activity context, List<string> listDataHeader, int iccCount, float niccCount, int crossDockDeliveryId, List<DeliveryItemActual> items)
        {
            this.context = context;
            this.listDataHeader = listDataHeader;
            this.iccCount = iccCount;
            this.niccCount = niccCount;
            // The items are the ones the screen read for its cross dock delivery.
            List<DeliveryItemActual> deliveryItems = items ?? new List<DeliveryItemActual>();
            // A null item list gives two empty groups. The type test is an exact, case-sensitive
            // match, so only "i" counts as a cylinder.
            iccItems = deliveryItems.Where(item => item.material_type == "i").ToList();
            niccItems = deliveryItems.Where(item => item.material_type != "i").ToList();
        }

        /// <summary>
        /// Position 0 is the cylinder group, and every other position reads the non-ICC list.
        /// </summary>
        private List<DeliveryItemActual> GroupItems(int groupPosition)
        {
            return groupPosition == 0 ? iccItems : niccItems;
        }

        private static List<string> GroupSelection(int groupPosition)
        {
            return groupPosition == 0 ? SelectedICCItems : SelectedNICCItems;
        }

        /// <summary>
        /// For example, material "M1" with quantity "5" gives "M1,5". Two non-ICC rows with the
        /// same material and quantity share a key, so they always show the same check state.
        /// </summary>
        private static string SelectionKey(int groupPosition, DeliveryItemActual item)
        {
            return groupPosition == 0 ? item.barcode : item.material_number + "," + item.quantity_actual;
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

        /// <summary>
        /// The row id is the item's own id, not its position in the group.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return GroupItems(groupPosition)[childPosition].id;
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
                // Header views carry no handlers, so a recycled one is reused and only its two
                // texts are set again.
                convertView = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.cross_dock_list_header, null);
                convertView.FindViewById<TextView>(Resource.Id.tvCrossDockGroupHeader).Text = listDataHeader[groupPosition];
                // The cylinder group shows its count as a whole number, and the other group shows
                // a formatted quantity.
                convertView.FindViewById<TextView>(Resource.Id.tvCrossDockGroupCount).Text = groupPosition == 0
                    ? iccCount.ToString(CultureInfo.InvariantCulture)
                    : CommonBase.GetFormatedQuantity(niccCount.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                // On failure the view is returned as far as it got, and it is null if inflating
                // threw.
                NGLog.Logger("GetGroupView").Error(ex, "Exception");
            }
            return convertView;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                DeliveryItemActual item = GroupItems(groupPosition)[childPosition];
                string key = SelectionKey(groupPosition, item);
                // A new view is inflated for every row instead of reusing convertView, so the
                // handlers added below never pile up on a recycled view.
                convertView = context.LayoutInflater.Inflate(Resource.Layout.cross_dock_list_item, null);

                convertView.FindViewById<TextView>(Resource.Id.tvCrossDockItemNumber).Text = groupPosition == 0 ? item.barcode : item.material_number;
                // A cylinder scanned before its material is known shows its material number here,
                // so the driver sees which ones still need resolving.
                convertView.FindViewById<TextView>(Resource.Id.tvCrossDockItemDescription).Text = groupPosition == 0 ? item.material_number : item.material_description;
                convertView.FindViewById<TextView>(Resource.Id.tvCrossDockItemQuantity).Text = CommonBase.GetFormatedQuantity(item.quantity_actual);

                CheckBox selected = convertView.FindViewById<CheckBox>(Resource.Id.cbCrossDockItemSelected);
                // The check box appears only in edit mode, and its Checked state is read again
                // from the group's selection each time the row is rebuilt.
                selected.Visibility = bEditableMode ? ViewStates.Visible : ViewStates.Gone;
                selected.Checked = GroupSelection(groupPosition).Contains(key);

                convertView.LongClick += (s, e) =>
                {
                    // A long press while already in edit mode does nothing, so it cannot undo the
                    // selection it started with.
                    if (!bEditableMode)
                    {
                        bEditableMode = true;
                        CrossDockProcessingActivity.btnDelete.Visibility = ViewStates.Visible;
                        // The edit button shows only when edit mode starts from a cylinder row.
                        // Later taps in the other group do not hide it.
                        CrossDockProcessingActivity.btnEdit.Visibility = groupPosition == 0 ? ViewStates.Visible : ViewStates.Gone;
                        ToggleSelection(groupPosition, key);
                    }
                };
                // Outside edit mode a tap does nothing.
                convertView.Click += (s, e) =>
                {
                    if (bEditableMode)
                    {
                        ToggleSelection(groupPosition, key);
                    }
                };
                // The check box toggles without testing edit mode, because it is visible only in
                // that mode.
                selected.Click += (s, e) => ToggleSelection(groupPosition, key);
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetChildView").Error(ex, "Exception");
            }
            return convertView;
        }

        /// <summary>
        /// Remove returns false when the key is absent, so one call flips the state: an unlisted
        /// "M1,5" is added, and a listed one is removed.
        /// </summary>
        private void ToggleSelection(int groupPosition, string key)
        {
            List<string> selection = GroupSelection(groupPosition);
            if (!selection.Remove(key))
            {
                selection.Add(key);
            }
            // Rebuilds every row, so all rows sharing the key update together and the check boxes
            // match the lists.
            NotifyDataSetChanged();
        }
    }
}
