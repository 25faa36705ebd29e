/*
 * Adapter for a StickyListHeaders list that finalises a trip. One header shows the actual/planned
 * totals the caller passes in, and each body row builds three tables from the trip delivery
 * entries whose is_return matches the adapter's return flag. The caller sets data through the
 * constructor or UpdateTripFinaliseStickyListAdapter, and sets the arrow state through
 * UpdateToggleForExpandableListView. Both only store values, so the screen changes only when the
 * list next asks for header or row views. GetHeaderView picks one of two header layouts, depending
 * on whether any service count is positive. GetView groups entries by material number into three
 * sets by material type and adds table rows for each group; both methods catch and log any
 * exception and return the view as far as they got.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Graphics;
using Android.Util;
using StickyListHeaders;
using System.Text;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The number of rows comes from items, while what each row shows comes from tripDelivery and
    /// the count fields, so the two inputs are independent of each other.
    /// </summary>
    public class TripFinaliseStickyListAdapter : BaseAdapter, IStickyListHeadersAdapter
    {
        /// <summary>
        /// Compared with each entry's is_return to choose which entries are shown. A value of 1
        /// also switches the header image and heading.
        /// </summary>
        int isReturn;
        /// <summary>
        /// Used to inflate layouts, read string resources and create the views built in GetView.
        /// </summary>
        Context context;
        /// <summary>
        /// The source of every row in the three body tables. Entries are filtered by material_type
        /// and is_return, then grouped by material_number.
        /// </summary>
        List<TripDeliveryProcessingData> tripDelivery;
        /// <summary>
        /// Loaded from the assets once for each adapter instance, then reused for every bold text
        /// in header and body.
        /// </summary>
        Typeface customFontTypeMed = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
        /// <summary>
        /// Totals shown in the header and the table headings as "actual/planned". They are not
        /// recomputed from tripDelivery.
        /// </summary>
        float actualNICCCount, actualICCCount, plannedNICCCount, plannedICCCount;
        /// <summary>
        /// A positive value in either field selects the header layout that has a service field.
        /// </summary>
        float actualServiceCount, plannedServiceCount;

        /// <summary>
        /// Only its size and indexer are used. It sets how many rows the list has, and GetItem
        /// reads from it.
        /// </summary>
        List<string> items = new List<string>();

        /// <summary>
        /// Stores every argument without validation. A null dataModel or lstItems fails later,
        /// inside GetView's catch or in Count.
        /// </summary>
        public TripFinaliseStickyListAdapter(Context conxt, List<TripDeliveryProcessingData> dataModel, List<string> lstItems, float iccSupActQty, float iccSupPlndQty, float niccSupActQty, float niccSupPlndQty, int isRet, float serviceSupActQty, float serviceSupPlndQty)
        {
            context = conxt;
            tripDelivery = dataModel;
            items = lstItems;
            isReturn = isRet;
            actualICCCount = Convert.ToSingle(iccSupActQty);
            actualNICCCount = Convert.ToSingle(niccSupActQty);
            plannedICCCount = Convert.ToSingle(iccSupPlndQty);
            plannedNICCCount = Convert.ToSingle(niccSupPlndQty);
            // The service counts are stored without Convert.ToSingle, since they arrive as floats
            // like the others.
            plannedServiceCount = serviceSupPlndQty;
            actualServiceCount = serviceSupActQty;
        }
        /// <summary>
        /// Read only by GetHeaderView to choose the up or down arrow.
        /// </summary>
        bool bIsExpended;
        /// <summary>
        /// Only stores the flag; the arrow changes the next time the header view is requested.
        /// </summary>
        public void UpdateToggleForExpandableListView(bool bIsexpanded)
        {
            bIsExpended = bIsexpanded;
        }
        /// <summary>
        /// Replaces all state exactly as the constructor does. It does not notify the list, so the
        /// caller must trigger a redraw for the new data to appear.
        /// </summary>
        internal void UpdateTripFinaliseStickyListAdapter(Context conxt, List<TripDeliveryProcessingData> dataModel, List<string> lstItems, float iccSupActQty, float iccSupPlndQty, float niccSupActQty, float niccSupPlndQty, int isRet, float serviceSupActQty, float serviceSupPlndQty)
        {
            context = conxt;
            tripDelivery = dataModel;
            items = lstItems;
            isReturn = isRet;
            actualICCCount = Convert.ToSingle(iccSupActQty);
            actualNICCCount = Convert.ToSingle(niccSupActQty);
            plannedICCCount = Convert.ToSingle(iccSupPlndQty);
            plannedNICCCount = Convert.ToSingle(niccSupPlndQty);
            plannedServiceCount = serviceSupPlndQty;
            actualServiceCount = serviceSupActQty;
        }
        /// <summary>
        /// Throws if items is null. An empty items list gives no body rows, although the header
        /// values are still held.
        /// </summary>
        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Every position reports id 0, so all rows sit under a single sticky header.
        /// </summary>
        public long GetHeaderId(int position)
        {
            return 0;
        }

        /// <summary>
        /// The service total is only shown when either service count is positive. Otherwise the
        /// layout without a service field is used. A recycled convertView is replaced when its
        /// layout does not match the current service condition.
        /// </summary>
        public View GetHeaderView(int position, View convertView, ViewGroup parent)
        {
            try
            {

                // Example: planned 0 and actual 0 take the else branch and the layout without
                // txt_Service; actual 1 with planned 0 takes this branch and shows "1/0".
                if (plannedServiceCount > 0 || actualServiceCount > 0)
                {
                    // A recycled header that lacks txt_Service came from the other layout, so it
                    // is inflated again; otherwise the FindViewById below would return null.
                    if (convertView == null || convertView.FindViewById(Resource.Id.txt_Service) == null)
                    {
                        convertView = View.Inflate(context, Resource.Layout.trip_delivery_finalise_sticky_list_header, null);
                    }

                    TextView txtSupplies = (TextView)convertView.FindViewById(Resource.Id.txt_Service);
                    txtSupplies.Text = context.Resources.GetString(Resource.String.trip_service) + string.Format("{0}/{1}", actualServiceCount,
                                                                                         plannedServiceCount);
                }
                else
                {
                    // The reverse check: a recycled view that still has txt_Service came from the
                    // service layout and is replaced with the plain one.
                    if (convertView == null || convertView.FindViewById(Resource.Id.txt_Service) != null)
                    {
                        convertView = View.Inflate(context, Resource.Layout.trip_delivery_finalise_sticky_list_header_1, null);
                    }
                }
                // Only the value 1 changes the image and heading. Other values leave whatever the
                // current header view already shows.
                if (isReturn == 1)
                {
                    ImageView txtDropOff = (ImageView)convertView.FindViewById(Resource.Id.Image_delivary);
                    TextView txtheading = (TextView)convertView.FindViewById(Resource.Id.txt_ToProduction);
                    txtDropOff.SetImageResource(Resource.Drawable.return_use_in_drop_off1);

                    txtheading.Text = context.Resources.GetString(Resource.String.trip_return);
                }

                // These three views are looked up in both header layouts, so both must contain
                // these ids.
                TextView txtNICC = (TextView)convertView.FindViewById(Resource.Id.txt_total_sample_plan_to_act);
                TextView txtICC = (TextView)convertView.FindViewById(Resource.Id.txt_totalContainer_plan_to_act);
                TextView txtTotal = (TextView)convertView.FindViewById(Resource.Id.txt_TotalItems_plan_to_act);


                txtNICC.Text = context.Resources.GetString(Resource.String.trip_supplies_until) + string.Format("{0}/{1}", actualNICCCount,
                                                                                         plannedNICCCount);

                txtICC.Text = context.Resources.GetString(Resource.String.trip_column_total) + string.Format("{0}/{1}", actualICCCount
                                                                                             , plannedICCCount);

                // The total adds all three categories. Example: actual ICC 3, NICC 2, service 0.5
                // and planned 4, 2, 1 give "5.5/7". The float formatting follows the current
                // culture's decimal separator.
                txtTotal.Text = string.Format("{0}/{1}", Convert.ToSingle(actualICCCount + actualNICCCount + actualServiceCount),
                                                         Convert.ToSingle(plannedICCCount + plannedNICCCount + plannedServiceCount));

                // The arrow follows bIsExpended: true shows the up arrow, false shows the down
                // arrow.
                var imgDrawdown = (ImageView)convertView.FindViewById(Resource.Id.downarrow);

                if (bIsExpended)
                    imgDrawdown.SetImageResource(Resource.Drawable.uparrow);
                else
                    imgDrawdown.SetImageResource(Resource.Drawable.downarrow);

            }
            catch (Exception ex)
            {
                // Any failure is only logged. The method still returns convertView, which may be
                // null or only partly filled.
                NGLog.Logger().Error(ex, "Exception");
            }
            // Returns either the recycled view, updated in place, or the newly inflated one.
            return convertView;
        }

        /// <summary>
        /// Reads the string at position from items. An index outside items makes the list indexer
        /// throw.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return (Java.Lang.Object)items[position];
        }

        /// <summary>
        /// The id is just the position, so ids are not stable if items changes order.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Builds the full body each time: material types i and l go to tblLayout, types n, h and c
        /// to tblThirdLayout, and type s to tblFourLayout. The position argument is not used, so
        /// every row shows the same content.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {

                // A fresh layout is inflated on every call and the recycled view is ignored. This
                // keeps the rows added below from piling up on a reused view.
                convertView = View.Inflate(context, Resource.Layout.trip_delivery_finalise_sticky_list_body, null);

                var tabLayout = (TableLayout)convertView.FindViewById(Resource.Id.tblLayout);
                var tabThird_Layout = (TableLayout)convertView.FindViewById(Resource.Id.tblThirdLayout);
                var tabFour_Layout = (TableLayout)convertView.FindViewById(Resource.Id.tblFourLayout);
                View separator = convertView.FindViewById<View>(Resource.Id.view3);
                View separator_second = convertView.FindViewById<View>(Resource.Id.view3_second);
                View separator_third = convertView.FindViewById<View>(Resource.Id.view3_third);

                TableRow.LayoutParams row1Column1 = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.6f);
                TableRow.LayoutParams row1Column2 = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2f);
                TableRow.LayoutParams row1Column3 = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2f);


                TableRow.LayoutParams row2_1 = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.6f);
                TableRow.LayoutParams row2_2 = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2f);
                TableRow.LayoutParams row2_3 = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2f);

                TableRow.LayoutParams rowFourth = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f);


                // A 3-pixel-high, full-width separator used by the lineSeparator views.
                TableRow.LayoutParams row3_1 = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, 3);

                // SetMargins takes pixel values, so these gaps do not scale with screen density.
                row1Column1.SetMargins(60, 6, 0, 9);
                row1Column1.Weight = 1.0f;
                row1Column1.Column = 0;
                row1Column2.Column = 1;
                row1Column3.Column = 2;
                row1Column3.Weight = 1.0f;
                row1Column3.SetMargins(6, 6, 30, 9);
                row1Column2.SetMargins(13, 6, 10, 9);

                TextView materialDescHead = (TextView)convertView.FindViewById(Resource.Id.txtMaterialDesc);
                TextView totalQtyHead = (TextView)convertView.FindViewById(Resource.Id.totalQtyHead);
                TextView totalQtyServiceHead = convertView.FindViewById<TextView>(Resource.Id.txtServiceHead);

                totalQtyHead.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                materialDescHead.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                totalQtyServiceHead.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                row3_1.Column = 0;


                // The second set of parameters mirrors the first for the tblThirdLayout rows, with
                // a smaller left margin on the description. Its weights also end at 1:2:1.
                row2_1.SetMargins(60, 6, 0, 9);
                row2_1.Weight = 1.0f;
                row2_2.SetMargins(3, 6, 10, 9);

                row2_1.Column = 0;
                row2_2.Column = 1;
                row2_3.Column = 2;

                row2_3.Weight = 1.0f;
                row2_3.SetMargins(6, 6, 30, 9);
                // Bottom margin 30 separates a barcode line from the next material's row. The
                // weight of 1 fills the single-cell barcode row.
                rowFourth.SetMargins(60, 0, 0, 30);
                rowFourth.Column = 0;

                if (convertView == null)
                {
                    convertView = View.Inflate(context, Resource.Layout.trip_delivery_finalise_sticky_list_body, null);
                }

                // Groups the i and l entries by material_number and sums their quantities as
                // floats, then turns the sums back into strings. Example: two entries for one
                // material with actual "1" and "2" give quantity_actual "3".
                var filteredList = (from s in tripDelivery
                                    where (s.material_type == "i" || s.material_type == "l")
                                            && s.is_return == isReturn
                                    group s by s.material_number into g
                                    select new DeliveryItemActual
                                    {
                                        // Every entry in a group has the same material_number, so
                                        // taking the first is exact. The description is taken from
                                        // the first entry of the group.
                                        material_number = g.Select(m => m.material_number).FirstOrDefault(),
                                        material_description = g.Select(m => m.material_description).FirstOrDefault(),
                                        quantity_actual = g.Sum(c => Convert.ToSingle(c.quantityActual)).ToString(),
                                        quantity_planned = g.Sum(cb => Convert.ToSingle(cb.quantityPlanned)).ToString(),
                                    })
                                   .ToList();
                // Same grouping for material types n, h and c. These rows later use the summed
                // strings directly.
                var niccList = (from s in tripDelivery
                                where (s.material_type == "n" || s.material_type == "h" || s.material_type == "c")
                                 && s.is_return == isReturn
                                group s by s.material_number into g
                                select new DeliveryItemActual
                                {
                                    material_number = g.Select(s => s.material_number).FirstOrDefault(),
                                    material_description = g.Select(m => m.material_description).FirstOrDefault(),
                                    quantity_actual = g.Sum(c => Convert.ToSingle(c.quantityActual)).ToString(),
                                    quantity_planned = g.Sum(cd => Convert.ToSingle(cd.quantityPlanned)).ToString(),
                                })
                            .ToList();


                // Same grouping for material type s. Its loop below adds a barcode line like the
                // i/l loop.
                var serviceList = (from s in tripDelivery
                                   where (s.material_type == "s") && s.is_return == isReturn
                                   group s by s.material_number into g
                                   select new DeliveryItemActual
                                   {
                                       material_number = g.Select(s => s.material_number).FirstOrDefault(),
                                       material_description = g.Select(s => s.material_description).FirstOrDefault(),
                                       quantity_actual = g.Sum(c => Convert.ToSingle(c.quantityActual)).ToString(),
                                       quantity_planned = g.Sum(cb => Convert.ToSingle(cb.quantityPlanned)).ToString(),
                                   })
                            .ToList();

                // A table with no groups is hidden together with its separator, so only categories
                // that have entries take up space.
                if (filteredList.Count() == 0)
                {
                    tabLayout.Visibility = ViewStates.Gone;
                    separator.Visibility = ViewStates.Gone;
                }

                if (niccList.Count() == 0)
                {
                    tabThird_Layout.Visibility = ViewStates.Gone;
                    separator_second.Visibility = ViewStates.Gone;
                }

                if (serviceList.Count() == 0)
                {
                    tabFour_Layout.Visibility = ViewStates.Gone;
                    separator_third.Visibility = ViewStates.Gone;
                }

                // Each group gives one row with number, description and "actual/planned", then one
                // row with all its barcodes.
                foreach (var item in filteredList)
                {
                    List<string> lstbarcode = new List<string>();
                    float? totalPlanned = 0;

                    float totalActual = 0;
                    // Repeats the group's filter on the whole list to get the number, the
                    // description and all matching entries for this material.
                    String msg_material_number = (from s in tripDelivery
                                                  where s.material_number == item.material_number && (s.material_type == "i" || s.material_type == "l") && s.is_return == isReturn
                                                  select s.material_number).FirstOrDefault();

                    String msg_material_description = (from s in tripDelivery
                                                       where s.material_number == item.material_number && (s.material_type == "i" || s.material_type == "l") && s.is_return == isReturn
                                                       select s.material_description).FirstOrDefault();

                    var tbldevice = (from s in tripDelivery
                                     where s.material_number == item.material_number && (s.material_type == "i" || s.material_type == "l") && s.is_return == isReturn
                                     select s).ToList();

                    // Each group has at least one entry, so Aggregate always has a seed. A null
                    // barcode joins as empty text, so "A", null gives "A  ".
                    foreach (var itm in tbldevice)
                    {
                        lstbarcode.Add(itm.barcode);
                        totalPlanned = totalPlanned + Convert.ToSingle(itm.quantityPlanned);
                        totalActual = totalActual + Convert.ToSingle(itm.quantityActual);
                    }
                    // get barcodes together in one line
                    string barcode_joint = lstbarcode.Aggregate((a, b) => a + "  " + b);

                    // Sets the same heading text on every pass. It stays at its layout default
                    // only when there are no i/l groups, and in that case the table is hidden.
                    materialDescHead.Text = context.Resources.GetString(Resource.String.trip_column_total) + string.Format("{0}/{1}", actualICCCount,
                                                 plannedICCCount);

                    materialDescHead.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                    // rlStat holds the three columns and row2 holds the barcode line; both are
                    // added to tblLayout below.
                    TableRow rlStat = new TableRow(context);
                    TableRow rlfirstSecond = new TableRow(context);
                    TableRow row2 = new TableRow(context);

                    TextView txtLhsContent1 = new TextView(context);
                    TextView txtLhsContent2 = new TextView(context);
                    TextView matDesc = new TextView(context);
                    TextView txtBarcode = new TextView(context);

                    // The separator is coloured and sized, but it is only placed in rlfirstSecond.
                    View lineSeparator = new Android.Views.View(context);
                    lineSeparator.SetBackgroundColor(Color.ParseColor("#BFD1D6"));
                    lineSeparator.LayoutParameters = (row3_1);

                    // The same LayoutParams instances are given to the matching view of every
                    // material row, so changing one changes all of them.
                    txtLhsContent1.LayoutParameters = (row1Column1);
                    txtLhsContent1.SetAllCaps(true);
                    matDesc.LayoutParameters = (row1Column2);
                    matDesc.Clickable = true;
                    // The description is cut to one line with an ellipsis, so tapping it opens a
                    // dialog that shows the full text followed by two line breaks.
                    matDesc.Click += delegate
                    {

                        StringBuilder message = new StringBuilder();
                        message.Append(matDesc.Text);
                        message.AppendLine();
                        message.AppendLine();
                        string msg_decription_string = message.ToString();


                        // The dialog is built from the inflated view's context when the tap
                        // happens.
                        var dialog = new Android.App.AlertDialog.Builder(convertView.Context);
                        dialog.SetTitle(Html.FromHtml("<b>Description</b>"));
                        dialog.SetMessage(msg_decription_string);
                        dialog.Create();
                        dialog.Show();

                    };

                    txtLhsContent2.LayoutParameters = (row1Column3);
                    txtBarcode.LayoutParameters = (rowFourth);
                    txtLhsContent1.Text = msg_material_number;
                    // These are sums computed again from the entries, not the grouped strings.
                    // Example: planned 2 and 3 give totalPlanned 5 and show "…/5".
                    txtLhsContent2.Text = string.Format("{0}/{1}", totalActual.ToString(), totalPlanned.ToString());
                    matDesc.Gravity = GravityFlags.Center;
                    txtLhsContent2.Gravity = GravityFlags.Center;
                    matDesc.Text = msg_material_description;
                    matDesc.SetMinWidth(300);

                    // Number and description stay on one line; a long description ends with an
                    // ellipsis instead of wrapping.
                    txtLhsContent1.SetSingleLine(true);
                    matDesc.SetHorizontallyScrolling(true);
                    matDesc.Ellipsize = TextUtils.TruncateAt.End;
                    matDesc.SetSingleLine();

                    matDesc.SetTextSize(ComplexUnitType.Sp, 16);
                    txtLhsContent2.SetTextSize(ComplexUnitType.Sp, 14);
                    txtLhsContent1.SetTextSize(ComplexUnitType.Sp, 14);

                    txtLhsContent2.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                    txtLhsContent1.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                    matDesc.SetTextColor(Color.Black);
                    txtLhsContent2.SetTextColor(Color.Black);
                    txtLhsContent1.SetTextColor(Color.Black);
                    txtBarcode.SetTextColor(Color.Black);

                    txtBarcode.Text = barcode_joint;
                    txtBarcode.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                    txtBarcode.SetTextSize(ComplexUnitType.Sp, 12);

                    rlStat.AddView(txtLhsContent1);
                    rlStat.AddView(matDesc);
                    rlStat.AddView(txtLhsContent2);
                    row2.AddView(txtBarcode);

                    rlfirstSecond.AddView(lineSeparator);
                    // The three-column row goes in first and the barcode row second, so each
                    // barcode line sits right under its material.
                    tabLayout.AddView(rlStat);
                    tabLayout.AddView(row2);

                }


                // The n/h/c rows have no barcode line and show the grouped strings, so the
                // quantity formatting comes from the LINQ ToString above.
                foreach (var item in niccList)
                {
                    // The heading is filled from the NICC counts; it is set on each pass with the
                    // same value.
                    totalQtyHead.Text = context.Resources.GetString(Resource.String.trip_supplies_until) + string.Format("{0}/{1}", actualNICCCount,
                                             plannedNICCCount);
                    totalQtyHead.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                    TableRow rlStat = new TableRow(context);
                    TableRow rlfirstSecond = new TableRow(context);

                    TextView txtLhsContent1 = new TextView(context);
                    TextView matDesc = new TextView(context);
                    TextView txtLhsContent2 = new TextView(context);

                    // Views are added to rlStat before their text is set; the row still shows the
                    // final values, because it only draws later.
                    txtLhsContent1.LayoutParameters = (row2_1);
                    txtLhsContent1.SetAllCaps(true);
                    matDesc.LayoutParameters = (row2_2);
                    txtLhsContent2.LayoutParameters = (row2_3);
                    rlStat.AddView(txtLhsContent1);
                    rlStat.AddView(matDesc);
                    rlStat.AddView(txtLhsContent2);
                    matDesc.SetMinWidth(300);

                    matDesc.SetTextColor(Color.Black);
                    txtLhsContent2.SetTextColor(Color.Black);
                    txtLhsContent1.SetTextColor(Color.Black);
                    txtLhsContent1.Text = item.material_number;
                    txtLhsContent1.SetSingleLine(true);
                    matDesc.SetTextSize(ComplexUnitType.Sp, 16);
                    txtLhsContent2.SetTextSize(ComplexUnitType.Sp, 14);
                    txtLhsContent1.SetTextSize(ComplexUnitType.Sp, 14);
                    txtLhsContent2.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                    txtLhsContent1.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                    // Example: a group summed to actual 2 and planned 5 shows "2/5".
                    txtLhsContent2.Text = string.Format("{0}/{1}", item.quantity_actual, item.quantity_planned);
                    txtLhsContent2.Gravity = GravityFlags.Center;
                    matDesc.Text = item.material_description;
                    matDesc.SetSingleLine(true);
                    matDesc.SetHorizontallyScrolling(true);
                    matDesc.Ellipsize = TextUtils.TruncateAt.End;
                    // Subscribing to Click sets an Android click listener, which also makes the
                    // view clickable, so no Clickable line is needed here.
                    matDesc.Click += delegate
                    {

                        StringBuilder message = new StringBuilder();
                        message.Append(matDesc.Text);
                        message.AppendLine();
                        message.AppendLine();
                        string msg_decription_string = message.ToString();


                        var dialog = new Android.App.AlertDialog.Builder(convertView.Context);
                        dialog.SetTitle(Html.FromHtml("<b>Description</b>"));
                        dialog.SetMessage(msg_decription_string);
                        dialog.Create();
                        dialog.Show();

                    };

                    // Only the main row is added; these materials have no barcode row or
                    // separator.
                    tabThird_Layout.AddView(rlStat);

                }

                // Mirrors the i/l loop for material type s, adding to tblFourLayout and using the
                // first set of LayoutParams.
                foreach (var item in serviceList)
                {
                    List<string> lstbarcode = new List<string>();
                    float? totalPlanned = 0;
                    float totalActual = 0;
                    // The filter here must match the serviceList grouping (type s and the same
                    // is_return), or the number and totals would not belong to the group.
                    String msg_material_number = (from s in tripDelivery
                                                  where s.material_number == item.material_number && s.material_type == "s" && s.is_return == isReturn
                                                  select s.material_number).FirstOrDefault();

                    String msg_material_description = (from s in tripDelivery
                                                       where s.material_number == item.material_number && s.material_type == "s" && s.is_return == isReturn
                                                       select s.material_description).FirstOrDefault();

                    var tbldevice = (from s in tripDelivery
                                     where s.material_number == item.material_number && s.material_type == "s" && s.is_return == isReturn
                                     select s).ToList();

                    // As above, each service group has at least one entry, so the barcode join
                    // always has a seed.
                    foreach (var itm in tbldevice)
                    {
                        lstbarcode.Add(itm.barcode);
                        totalPlanned = totalPlanned + Convert.ToSingle(itm.quantityPlanned);
                        totalActual = totalActual + Convert.ToSingle(itm.quantityActual);
                    }
                    // get barcodes together in one line
                    string barcode_joint = lstbarcode.Aggregate((a, b) => a + "  " + b);

                    // The service heading is filled only when there is at least one service group;
                    // otherwise its table is hidden.
                    totalQtyServiceHead.Text = context.Resources.GetString(Resource.String.trip_service) + string.Format("{0}/{1}", actualServiceCount,
                                                                                        plannedServiceCount);
                    totalQtyServiceHead.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                    TableRow rlStat = new TableRow(context);
                    TableRow rlfirstSecond = new TableRow(context);
                    TableRow row2 = new TableRow(context);

                    TextView txtLhsContent1 = new TextView(context);
                    TextView txtLhsContent2 = new TextView(context);
                    TextView matDesc = new TextView(context);
                    TextView txtBarcode = new TextView(context);

                    View lineSeparator = new Android.Views.View(context);
                    lineSeparator.SetBackgroundColor(Color.ParseColor("#BFD1D6"));
                    lineSeparator.LayoutParameters = (row3_1);

                    txtLhsContent1.LayoutParameters = (row1Column1);
                    txtLhsContent1.SetAllCaps(true);
                    matDesc.LayoutParameters = (row1Column2);
                    matDesc.Clickable = true;
                    // Tapping the single-line description shows it in full in a dialog, the same
                    // as in the i/l rows.
                    matDesc.Click += delegate
                    {

                        StringBuilder message = new StringBuilder();
                        message.Append(matDesc.Text);
                        message.AppendLine();
                        message.AppendLine();
                        string msg_decription_string = message.ToString();


                        var dialog = new Android.App.AlertDialog.Builder(convertView.Context);
                        dialog.SetTitle(Html.FromHtml("<b>Description</b>"));
                        dialog.SetMessage(msg_decription_string);
                        dialog.Create();
                        dialog.Show();

                    };

                    txtLhsContent2.LayoutParameters = (row1Column3);
                    txtBarcode.LayoutParameters = (rowFourth);
                    txtLhsContent1.Text = msg_material_number;
                    // Totals come from the matching entries, converted with Convert.ToSingle and
                    // then formatted with float and nullable float ToString.
                    txtLhsContent2.Text = string.Format("{0}/{1}", totalActual.ToString(), totalPlanned.ToString());
                    matDesc.Gravity = GravityFlags.Center;
                    txtLhsContent2.Gravity = GravityFlags.Center;
                    matDesc.Text = msg_material_description;
                    matDesc.SetMinWidth(300);

                    txtLhsContent1.SetSingleLine(true);
                    matDesc.SetHorizontallyScrolling(true);
                    matDesc.Ellipsize = TextUtils.TruncateAt.End;
                    matDesc.SetSingleLine();

                    matDesc.SetTextSize(ComplexUnitType.Sp, 16);
                    txtLhsContent2.SetTextSize(ComplexUnitType.Sp, 14);
                    txtLhsContent1.SetTextSize(ComplexUnitType.Sp, 14);

                    txtLhsContent2.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                    txtLhsContent1.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                    matDesc.SetTextColor(Color.Black);
                    txtLhsContent2.SetTextColor(Color.Black);
                    txtLhsContent1.SetTextColor(Color.Black);
                    txtBarcode.SetTextColor(Color.Black);

                    txtBarcode.Text = barcode_joint;
                    txtBarcode.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                    txtBarcode.SetTextSize(ComplexUnitType.Sp, 12);

                    rlStat.AddView(txtLhsContent1);
                    rlStat.AddView(matDesc);
                    rlStat.AddView(txtLhsContent2);
                    row2.AddView(txtBarcode);

                    rlfirstSecond.AddView(lineSeparator);
                    // Main row first, then the barcode row beneath it, in the same order as the
                    // i/l table.
                    tabFour_Layout.AddView(rlStat);
                    tabFour_Layout.AddView(row2);
                }
            }

            catch (Exception ex)
            {
                // Any failure while building is logged, and the partly built view is still
                // returned.
                NGLog.Logger().Error(ex, "Exception");
            }
            // Returns the newly inflated body; it is never the recycled convertView.
            return convertView;
        }
    }
}
