/*
 * Feeds an Android ExpandableListView with a delivery's planned items, sorted into three groups by
 * material_type: group 0 holds types i and l, group 1 holds n, h and c, and group 2 holds s. Every
 * group keeps only items whose is_return equals the adapter's isReturn. Each header row shows
 * actual/total. The totals come from the caller, and the actuals are summed from
 * DeliveryItemActual. Each child row shows number, description, actual/planned quantity and UOM.
 * GetChildView asks GetChild for a material_id string, looks up the planned and actual rows with
 * that id, and passes the result to SetMaterialDetails, which writes into the TextView fields that
 * GetChildView has just set. Exceptions are logged, and the view is returned as far as it was
 * built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    public class TripDeliveryDetailsListAdapter : BaseExpandableListAdapter
    {
        #region Members
        /// <summary>
        /// Header titles indexed by group position; its count is GroupCount, but only positions 0,
        /// 1 and 2 have item filters behind them.
        /// </summary>
        List<string> listDataHeader = new List<string>();
        Delivery tripDelivery;
        Activity context;
        /// <summary>
        /// These three totals are shown as the denominators in the header rows; niccTotalCount is a
        /// float because group 1 quantities are summed as floats.
        /// </summary>
        int iccTotalCount;
        float niccTotalCount;
        int serviceTotalCount;
        /// <summary>
        /// Compared with is_return in every filter below, so one adapter instance shows either the
        /// return items or the other items of a delivery.
        /// </summary>
        int isReturn;
        /// <summary>
        /// Shared between GetChildView and SetMaterialDetails; they point at the row inflated by
        /// the latest GetChildView call.
        /// </summary>
        TextView tvMaterialNum;
        TextView tvMaterialDesc;
        TextView tvMaterialQty;
        TextView tvMaterialUOM;
        #endregion


        #region Constructor
        /// <summary>
        /// Stores references only; the passed header list replaces the empty list set at
        /// declaration, and serviceTotalCount defaults to 0, so group 2's header reads "n/0" when
        /// it is not given.
        /// </summary>
        public TripDeliveryDetailsListAdapter(Activity context, List<string> listDataHeader,
            int iccTotalCount, float niccTotalCount, Delivery tripDelivery, int isReturn, int serviceTotalCount = 0)
        {
            this.context = context;
            this.tripDelivery = tripDelivery;
            this.iccTotalCount = iccTotalCount;
            this.niccTotalCount = niccTotalCount;
            this.isReturn = isReturn;
            this.listDataHeader = listDataHeader;
            this.serviceTotalCount = serviceTotalCount;
        }
        #endregion

        public override int GroupCount => listDataHeader.Count;

        public override bool HasStableIds => false;




        /// <summary>
        /// Returns the child's material_id as a string, indexed in the same filtered order that
        /// GetChildrenCount counts. An index past the end throws, for example on the placeholder
        /// child of an empty group; the catch logs it and an empty string is returned, as it is for
        /// any group other than 0, 1 or 2.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            string materialID = string.Empty;
            try
            {
                if (groupPosition == 0)
                {
                    materialID = tripDelivery.DeliveryItemPlanned.Where(s => (s.material_type == "i" || s.material_type == "l")
                     && s.is_return == isReturn).ToList()[childPosition].material_id.ToString();
                }
                // GroupBy keeps the order in which each material_number first appears, and First()
                // takes the earliest planned row of that number.
                if (groupPosition == 1)
                {
                    //Materials
                    materialID = tripDelivery.DeliveryItemPlanned.Where(s => (s.material_type == "n" || s.material_type == "h" || s.material_type == "c")
                     && s.is_return == isReturn).GroupBy(t => t.material_number).ToList()[childPosition].First().material_id.ToString();
                }
                if (groupPosition == 2)
                {
                    //Service
                    materialID = tripDelivery.DeliveryItemPlanned.Where(s => s.material_type == "s"
                     && s.is_return == isReturn).ToList()[childPosition].material_id.ToString();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return materialID;
        }

        /// <summary>
        /// Child ids are plain positions and HasStableIds is false, so ids carry no identity across
        /// data changes.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            int count = 0;
            try
            {
                if (groupPosition == 0)
                {
                    count = tripDelivery.DeliveryItemPlanned.Where(x =>
                    ((x.material_type == "i" || x.material_type == "l")
                     && x.is_return == isReturn)).Count();
                }
                if (groupPosition == 1)
                {
                    // Materials are counted as distinct material_number groups, and GetChild
                    // indexes the same groups. Two planned rows with the same number give one
                    // row here, and child N maps to the Nth group.
                    count = tripDelivery.DeliveryItemPlanned.Where(x => ((x.material_type == "n" || x.material_type == "h" || x.material_type == "c")
                     && x.is_return == isReturn)).GroupBy(t => t.material_number).Count();
                }
                if (groupPosition == 2)
                {
                    count = tripDelivery.DeliveryItemPlanned.Where(x =>(x.material_type == "s" && x.is_return == isReturn)).Count();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

            // An empty group still reports one child, so it shows a single placeholder row. For
            // example, with no service rows the count is 0, 1 is returned, and GetChildView draws
            // that row through its empty branch.
            return (count != 0) ? count : 1;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                string materialID = string.Empty;
                // A new row is inflated on every call; the recycled convertView passed in is not
                // reused.
                convertView = View.Inflate(context, Resource.Layout.trip_delivery_details_child_row, null);
                tvMaterialNum = convertView.FindViewById<TextView>(Resource.Id.materialNumber);
                tvMaterialDesc = convertView.FindViewById<TextView>(Resource.Id.materialDescription);
                tvMaterialQty = convertView.FindViewById<TextView>(Resource.Id.materialTotalQuantity);
                tvMaterialUOM = convertView.FindViewById<TextView>(Resource.Id.materialNUOM);


                // All three start at 0, so a row with no matching actual items shows "0/" followed
                // by the planned quantity.
                int actualMaterialCount = 0;
                float actualNonIccCount = 0;
                int actualServiceCount = 0;
                if (groupPosition == 0)  //ICC
                {
                    // Count
                    int countICC = tripDelivery.DeliveryItemPlanned.Where(s => (s.material_type == "i" || s.material_type == "l") && s.is_return == isReturn).Count();
                    
                    // Empty group: the placeholder row gets empty strings, which
                    // SetMaterialDetails turns into "UNKNOWN" and the default description text.
                    if (countICC == 0)
                    {
                        SetMaterialDetails(string.Empty, string.Empty, string.Empty, string.Empty);
                    }
                    else
                    {
                        // Material Description and Material Number
                       materialID = (string)GetChild(groupPosition, childPosition);
                        // The first planned row with the id returned by GetChild supplies number,
                        // description, planned quantity and UOM.
                        var childData = tripDelivery.DeliveryItemPlanned.Where(s => s.material_id == Convert.ToInt32(materialID, CultureInfo.InvariantCulture) && ((
                        s.material_type == "i" || s.material_type == "l")
                        && s.is_return == isReturn)).FirstOrDefault();

                        // When the actual list is null or empty, or has no row for this material,
                        // the actual count stays 0.
                        if (tripDelivery.DeliveryItemActual!=null &&  tripDelivery.DeliveryItemActual.Count != 0 && tripDelivery.DeliveryItemActual.Where(s => s.material_id == Convert.ToInt32(materialID, CultureInfo.InvariantCulture)
                            && (s.material_type == "i" || s.material_type == "l")
                            && s.is_return == isReturn).Count() != 0)
                        {
                            // Counts matching actual rows rather than summing quantity_actual:
                            // three actual rows against a planned quantity "5" display "3/5".
                            actualMaterialCount = tripDelivery.DeliveryItemActual.Where(s => s.material_id == Convert.ToInt32(materialID, CultureInfo.InvariantCulture)
                            && (s.material_type == "i" || s.material_type == "l")
                            && s.is_return == isReturn).Count();

                        }
                        SetMaterialDetails(childData.material_number, childData.material_description, actualMaterialCount + "/" + childData.quantity, childData.material_uom);
                    }
                }


                if (groupPosition == 1)  //Non-ICC
                {

                    // Count
                    int countNonICC = tripDelivery.DeliveryItemPlanned.Where(s => (s.material_type == "n" || s.material_type == "h" || s.material_type=="c") && s.is_return == isReturn).Count();
                 
                    if (countNonICC == 0)
                    {

                        SetMaterialDetails(string.Empty, string.Empty, string.Empty, string.Empty);
                    }
                    else
                    {
                        // Material Description and Material Number

                       materialID = (string)GetChild(groupPosition, childPosition);
                        var childData = tripDelivery.DeliveryItemPlanned.Where(s => s.material_id == Convert.ToInt32(materialID, CultureInfo.InvariantCulture) && ((s.material_type == "n" || s.material_type == "h" || s.material_type == "c")
                         && s.is_return == isReturn)).FirstOrDefault();
                        // Adds the planned quantities of every row sharing this material_id, each
                        // parsed with the invariant culture. Rows "1.5" and "2" give 3.5.
                        var QtySum = tripDelivery.DeliveryItemPlanned.Where(s => s.material_id == Convert.ToInt32(materialID, CultureInfo.InvariantCulture) && ((s.material_type == "n" || s.material_type == "h" || s.material_type == "c")
                         && s.is_return == isReturn)).Sum(t=>Convert.ToSingle(t.quantity,CultureInfo.InvariantCulture));
                        if (tripDelivery.DeliveryItemActual!=null && tripDelivery.DeliveryItemActual.Count != 0 && tripDelivery.DeliveryItemActual.Where(s => s.material_id == Convert.ToInt32(materialID, CultureInfo.InvariantCulture)
                            && ((s.material_type == "n" || s.material_type == "h" || s.material_type == "c"))
                            && s.is_return == isReturn).Count() != 0)
                        {
                            // Sums quantity_actual instead of counting rows, since group 1
                            // quantities can be fractional. Actual "2" with QtySum 3.5 shows
                            // "2/3.5".
                            actualNonIccCount = Convert.ToSingle( tripDelivery.DeliveryItemActual.Where(s => s.material_id == Convert.ToInt32(materialID, CultureInfo.InvariantCulture)
                            && (s.material_type == "n" || s.material_type == "h" || s.material_type == "c")
                            && s.is_return == isReturn).Sum(t=>Convert.ToSingle(t.quantity_actual,CultureInfo.InvariantCulture)));

                        }
                        // The floats are turned into text by string concatenation, which formats
                        // them with the current culture.
                        SetMaterialDetails(childData.material_number, childData.material_description, actualNonIccCount + "/" + QtySum, childData.material_uom);
                    }
                }

                if (groupPosition == 2) // SERVICE
                {
                    // Count
                    int countService = tripDelivery.DeliveryItemPlanned.Where(s => s.material_type == "s" && s.is_return == isReturn).Count();
                    if (countService == 0)
                    {
                        SetMaterialDetails(string.Empty, string.Empty, string.Empty, string.Empty);
                    }
                    else
                    {
                        // Material Description and Material Number
                        materialID = (string)GetChild(groupPosition, childPosition);
                        var childData = tripDelivery.DeliveryItemPlanned.Where(s => s.material_id == Convert.ToInt32(materialID, CultureInfo.InvariantCulture) && s.material_type == "s"
                         && s.is_return == isReturn).FirstOrDefault();

                        if (tripDelivery.DeliveryItemActual!=null && tripDelivery.DeliveryItemActual.Count != 0 && tripDelivery.DeliveryItemActual.Where(s => s.material_id == Convert.ToInt32(materialID, CultureInfo.InvariantCulture) && s.material_type == "s"
                            && s.is_return == isReturn).Count() != 0)
                        {
                            // Like group 0, each matching actual service row counts as one,
                            // whatever its quantity_actual.
                            actualServiceCount = tripDelivery.DeliveryItemActual.Where(s => s.material_id == Convert.ToInt32(materialID, CultureInfo.InvariantCulture) && s.material_type == "s"
                            && s.is_return == isReturn).Count();

                        }
                        SetMaterialDetails(childData.material_number, childData.material_description, actualServiceCount + "/" + childData.quantity, childData.material_uom);
                    }
                }

                // Show full Material Description when it is shortened
                TextView rowMaterialDesc = tvMaterialDesc;
                // Local copies are captured so that the click handler reads this row's views, even
                // after a later GetChildView call has pointed the shared fields at another row.
                TextView rowMaterialUOM = tvMaterialUOM;
                rowMaterialDesc.Click += (a, b) =>
                {
                    int lineCount = rowMaterialDesc.LineCount;

                    // A positive ellipsis count on the last line means the description was cut
                    // off; only then does a click open the dialog.
                    if (rowMaterialDesc.Layout.GetEllipsisCount(lineCount - 1) > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(rowMaterialDesc.Text);
                        sb.AppendLine();
                        sb.AppendLine();
                        // The dialog message is the full description, a blank line, then a line
                        // such as "UOM : KG" built from the row's UOM text.
                        sb.AppendLine(string.Format("{0} : {1}", "UOM", rowMaterialUOM.Text));

                        // convertView here is the row inflated in this call, so the dialog uses
                        // that row's context.
                        AlertDialog.Builder adb = new AlertDialog.Builder(convertView.Context);
                        adb.SetTitle(Resource.String.material_details);
                        adb.SetMessage(sb.ToString());
                        adb.Create();
                        adb.Show();
                    }
                };
            }
            catch (Exception ex)
            {
                // After an exception, the row is returned with whatever fields were already
                // filled.
                NGLog.Logger().Error(ex, "Exception");
            }
            return convertView;
        }

        /// <summary>
        /// Writes into whichever views the shared fields hold, so it must run after GetChildView
        /// has assigned them for the current row.
        /// </summary>
        private void SetMaterialDetails(string number, string description, string quantity,string uom)
        {

            // A null or empty number shows "UNKNOWN"; a null or blank description falls back to
            // the string resource instead.
            tvMaterialNum.Text = string.IsNullOrEmpty(number) ? "UNKNOWN" : number;

            if (!string.IsNullOrWhiteSpace(description))
                tvMaterialDesc.Text = description;
            else
                tvMaterialDesc.SetText(Resource.String.materialDescription, TextView.BufferType.Normal);

            tvMaterialQty.Text = quantity;
            tvMaterialUOM.Text = uom;
        }


        #region GROUP Methods



        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return listDataHeader[groupPosition];
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// Unlike child rows, a header row reuses convertView when one is given and inflates only
        /// when it is null.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {

                string headerTitle = (string)GetGroup(groupPosition);

                if (convertView == null)
                {
                    convertView = context.LayoutInflater.Inflate(Resource.Layout.trip_delivery_details_header_row, null);
                }

                // The bold font is loaded from the app's assets on every header bind.
                Typeface materialTypeFace = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");

                TextView textView = (TextView)convertView.FindViewById(Resource.Id.product_type_name);



                textView.Typeface = materialTypeFace;
                int actualICCCount = 0;
                float actualNonIccCount = 0;
                int actualServiceCount = 0;


                // Each actual total is summed over all actual rows of its group's types, and the
                // total for every group is computed whichever header is being drawn.
                if (tripDelivery.DeliveryItemActual != null && tripDelivery.DeliveryItemActual.Count != 0)
                {
                    // Where never yields null, so each sum runs whenever the actual list is
                    // non-empty; an empty selection sums to 0.
                    if (tripDelivery.DeliveryItemActual.Where(x => (x.material_type == "i" || x.material_type == "l") &&
                    x.is_return == isReturn) != null)
                    {

                        // Each quantity_actual is parsed as a float, then rounded to the nearest
                        // integer, with ties going to the even number: "2.5" gives 2, and "3.5"
                        // gives 4.
                        actualICCCount = Convert.ToInt32(tripDelivery.DeliveryItemActual.Where(x => (x.material_type == "i" || x.material_type == "l") && x.is_return == isReturn)
                       .Sum(s => Convert.ToInt32(Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture))), CultureInfo.InvariantCulture);
                    }
                    if (tripDelivery.DeliveryItemActual.Where(x => (x.material_type == "n" || x.material_type == "h" || x.material_type == "c") && x.is_return == isReturn) != null)
                    {

                        actualNonIccCount = tripDelivery.DeliveryItemActual.Where(x => (x.material_type == "n" || x.material_type == "h" || x.material_type == "c") && x.is_return == isReturn)
                       .Sum(s => Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture));
                    }

                    if (tripDelivery.DeliveryItemActual.Where(x => x.material_type == "s" && x.is_return == isReturn) != null)
                    {

                        actualServiceCount = Convert.ToInt32(tripDelivery.DeliveryItemActual.Where(x => x.material_type == "s" && x.is_return == isReturn)
                       .Sum(s => Convert.ToInt32(Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture))), CultureInfo.InvariantCulture);
                    }
                }

                if (groupPosition == 0)
                {
                    // Title and counts are joined with no separator, so a title "ICC " with 2
                    // actual of 5 total reads "ICC 2/5".
                    textView.Text = headerTitle + actualICCCount.ToString() + "/" + iccTotalCount.ToString();
                }
                if (groupPosition == 1)
                {
                    textView.Text = headerTitle + actualNonIccCount.ToString() + "/" + niccTotalCount.ToString();
                }
                if (groupPosition == 2)
                {
                    textView.Text = headerTitle + actualServiceCount.ToString() + "/" + serviceTotalCount.ToString();
                }

                LinearLayout linearLayout = (LinearLayout)convertView.FindViewById(Resource.Id.trip_delivery_detail_header_background);
                // An expanded header gets the darker grey, and a collapsed one the lighter grey.
                Android.Graphics.Color backgroundColorExpanded = new Android.Graphics.Color(167, 180, 183);
                Android.Graphics.Color backgroundColorCollapsed = new Android.Graphics.Color(228, 236, 238);
                if (isExpanded)
                {

                    linearLayout.SetBackgroundColor(backgroundColorExpanded);
                }
                else
                {

                    linearLayout.SetBackgroundColor(backgroundColorCollapsed);
                }

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

            return convertView;
        }

        /// <summary>
        /// Every child can be selected, including the placeholder row of an empty group.
        /// </summary>
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }
        #endregion
    }
}
