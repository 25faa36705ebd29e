/*
 * Lists the direct-delivery items for one movement direction, chosen by the isReturn flag given at
 * construction. The items appear in three expandable groups by position: material type "i" in
 * group 0, "n" in group 1 and "h" in group 2. Group 0 merges items by MaterialDescription and
 * shows how many share each description. Groups 1 and 2 show one row per item with its
 * QuantityActual. Header counts are not computed here; they show the totals passed in. _ICC is
 * filled by GetChildrenCount(0) and read by GetChild and GetChildView, so group 0's count must be
 * requested before its children. An empty group reports one child, so a "No data!" row can be
 * shown.
 */
using Android.App;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draravo.LiMA_NG.Droid
{
    class SummaryChildAdapter : BaseExpandableListAdapter
    {
        private Activity _context;
        private List<string> _listDataHeader; 
        private int _iccTotalCount;
        private int _niccTotalCount;
        private int _hgTotalCount;
        private DirectDeliveryModel _directDelivery;
        private int _isReturn;
        /// <summary>
        /// Stays null until GetChildrenCount is called for group 0.
        /// </summary>
        List<string> _ICC;

        public SummaryChildAdapter(Activity context, List<string> listDataHeader, int iccTotalCount, int niccTotalCount, int hgTotalCount, DirectDeliveryModel directDelivery, int isReturn)
        {
            _context = context;
            _listDataHeader = listDataHeader;
            _iccTotalCount = iccTotalCount;
            _niccTotalCount = niccTotalCount;
            _hgTotalCount = hgTotalCount;
            _directDelivery = directDelivery;
            _isReturn = isReturn;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            string child = string.Empty;
            try
            {
                // Any group position other than 0, 1 or 2 yields an empty string.
                if (groupPosition == 0)
                {
                    child = _ICC[childPosition];
                }

                if (groupPosition == 1)
                {
                    // The list is filtered again on every call with the same filter
                    // GetChildrenCount uses, so childPosition indexes the same order that was
                    // counted.
                    child = _directDelivery.DirectDeliveryItem.Where(s => s.MaterialType == "n" && s.IsReturn == _isReturn).ToList()[childPosition].MaterialId.ToString();
                }

                if (groupPosition == 2)
                {
                    child = _directDelivery.DirectDeliveryItem.Where(s => s.MaterialType == "h" && s.IsReturn == _isReturn).ToList()[childPosition].MaterialId.ToString();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetChild").Error(ex, "Exception");
            }

            return child;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Ids are just positions; HasStableIds returning false matches this.
            return childPosition;
        }


        public override Android.Views.View GetChildView(int groupPosition, int childPosition,
            bool isLastChild, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            try
            {
                // A new view is inflated on every call and any recycled convertView is discarded.
                convertView = Android.Views.View.Inflate(_context, Resource.Layout.view_summary_child, null);
                TextView txtMaterialNumber = convertView.FindViewById<TextView>(Resource.Id.material_number);
                TextView txtCount = convertView.FindViewById<TextView>(Resource.Id.material_count);
                TextView txtItem = convertView.FindViewById<TextView>(Resource.Id.listChild_item);
                txtCount.Visibility = Android.Views.ViewStates.Invisible;

                if (groupPosition == 0)
                {
                    // A count of 0 here is the placeholder child that GetChildrenCount forced to
                    // 1.
                    if (_ICC.Count == 0)
                    {
                        txtMaterialNumber.Text = "No data!";
                        txtItem.Text = "";
                    }
                    else
                    {
                        // For group 0 the child is a description rather than an id, so matching is
                        // done on MaterialDescription.
                        var materialID = (string)GetChild(groupPosition, childPosition);
                        var materials = _directDelivery.DirectDeliveryItem.Where(s => s.MaterialDescription == materialID && s.MaterialType == "i" && s.IsReturn == _isReturn);
                        // If the first match's MaterialNumber is an empty string, "UNKNOWN" is
                        // shown. Example: three "i" items that share one description produce a
                        // single row showing that row's number and a count of 3.
                        txtMaterialNumber.Text = materials.Select(s => s.MaterialNumber).FirstOrDefault() == "" ? "UNKNOWN" : materials.Select(s => s.MaterialNumber).FirstOrDefault();
                        txtItem.Text = materials.Count().ToString();
                    }
                }

                if (groupPosition == 1)
                {
                    if (_directDelivery.DirectDeliveryItem.Where(s => s.MaterialType == "n" && s.IsReturn == _isReturn).Count() == 0)
                    {
                        txtMaterialNumber.Text = "No data!";
                        txtItem.Text = "";
                    }
                    else
                    {
                        var materialID = (string)GetChild(groupPosition, childPosition);
                        // The id string from GetChild is converted back to an int. If several
                        // items share the id, the first match supplies the row.
                        var materials = _directDelivery.DirectDeliveryItem.Where(s => s.MaterialId == Convert.ToInt32(materialID) && s.MaterialType == "n" && s.IsReturn == _isReturn).FirstOrDefault();
                        txtMaterialNumber.Text = materials.MaterialNumber;
                        txtItem.Text = materials.QuantityActual;
                    }
                }

                if (groupPosition == 2)
                {
                    if (_directDelivery.DirectDeliveryItem.Where(s => s.MaterialType == "h" && s.IsReturn == _isReturn).Count() == 0)
                    {
                        txtMaterialNumber.Text = "No data!";
                        txtItem.Text = "";
                    }
                    else
                    {
                        var materialID = (string)GetChild(groupPosition, childPosition);
                        var materials = _directDelivery.DirectDeliveryItem.Where(s => s.MaterialId == Convert.ToInt32(materialID) && s.MaterialType == "h" && s.IsReturn == _isReturn).FirstOrDefault();
                        txtMaterialNumber.Text = materials.MaterialNumber;
                        txtItem.Text = materials.QuantityActual;
                    }
                }
                convertView.Invalidate();
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetChildView").Error(ex, "Exception");
            }
            return convertView;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            var count = 0;
            try
            {
                if (groupPosition == 0)
                {
                    // Grouping keeps each description's first-appearance order, which is the child
                    // order used by GetChild.
                    _ICC =  _directDelivery.DirectDeliveryItem.Where(x => x.MaterialType == "i" && x.IsReturn == _isReturn)
                                                              .GroupBy(g => g.MaterialDescription)
                                                              .Select(s => s.Key).ToList();

                    // Equals _ICC.Count, because both use the same filter and grouping.
                    count = _directDelivery.DirectDeliveryItem.Where(x => x.MaterialType == "i" && x.IsReturn == _isReturn)
                                                              .GroupBy(g => g.MaterialDescription).Count();
                    
                }

                if (groupPosition == 1)
                {
                    count = _directDelivery.DirectDeliveryItem.Where(x => x.MaterialType == "n" && x.IsReturn == _isReturn).Count();
                }

                if (groupPosition == 2)
                {
                    count = _directDelivery.DirectDeliveryItem.Where(x => x.MaterialType == "h" && x.IsReturn == _isReturn).Count();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger("GetChildrenCount").Error(ex, "Exception");
            }

            // A group with no items reports one child rather than zero, so the "No data!" row has
            // a slot.
            return count != 0 ? count : 1;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return _listDataHeader[groupPosition];
        }
        public override int GroupCount
        {
            get
            {
                return _listDataHeader.Count;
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
                // Header views are recycled when convertView is supplied, unlike the child views.
                convertView = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.view_summary_parent, null);
                TextView materialNumber = (TextView)convertView.FindViewById(Resource.Id.material_number);
                TextView childCount = (TextView)convertView.FindViewById(Resource.Id.count);
                materialNumber.Text = headerTitle;

                // Group 0 shows _iccTotalCount, group 1 _niccTotalCount and group 2 _hgTotalCount.
                // The caller computes these values.
                if (groupPosition == 0)
                {
                    childCount.Text = _iccTotalCount.ToString();
                }

                if (groupPosition == 1)
                {
                    childCount.Text = _niccTotalCount.ToString();
                }

                if (groupPosition == 2)
                {
                    childCount.Text = _hgTotalCount.ToString();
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
