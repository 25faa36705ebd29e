/*
 * Supplies the rows and the one sticky header of a list of returned delivery items, reading from a
 * Delivery model and a list of strings whose size sets the row count. The constructor and
 * UpdateReturnListViewAdapter store the model, the string list and three precomputed totals, while
 * UpdateToggleForExpandableListView stores the expanded flag that only the header reads.
 * GetHeaderView fills the header from the totals. GetView inflates a cell and builds two tables
 * from the model's actual items marked as returned: one pair of rows per description for type "i"
 * items, and one row per item for types "n" and "h". Exceptions in either view method are logged
 * and the view built so far is returned.
 */
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using StickyListHeaders;
using Android.Graphics;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Text;
using Serilog;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Implements BaseAdapter for the rows and IStickyListHeadersAdapter for the header; the sticky
    /// list uses GetHeaderId to group rows and GetHeaderView to draw each group's header.
    /// </summary>
    public class ReturnListViewAdapter : BaseAdapter, IStickyListHeadersAdapter
    {
        private LayoutInflater m_Inflater;
        private Context _Context;
        /// <summary>
        /// The three totals are shown exactly as passed in and are never recomputed from
        /// _directDelivery.
        /// </summary>
        private int _iccRTotalCount;
        private double _niccRTotalCount;
        private double _rTotalCount;        
        /// <summary>
        /// Loaded from the application's assets once for each adapter instance, when the adapter is
        /// created, and reused for every bold label in both view methods.
        /// </summary>
        private Typeface customFontTypeMed = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
        /// <summary>
        /// Read only by GetHeaderView to choose the expand or collapse icon; it stays false until
        /// UpdateToggleForExpandableListView is called.
        /// </summary>
        bool bIsExpended;
        Delivery _directDelivery = new Delivery();
        /// <summary>
        /// Count uses only its size and GetItem returns its entries; the content of each cell comes
        /// from _directDelivery instead.
        /// </summary>
        List<string> _spplyItems = new List<string>();
        /// <summary>
        /// Stores its arguments and does nothing else; views are built later, when the list asks
        /// for them.
        /// </summary>
        public ReturnListViewAdapter(Context context, Delivery dataModel, List<string> supply, int iccRTotalCount, double niccRTotalCount, double rTotalCount)
        {
            _Context = context;
            _directDelivery = dataModel;
            _spplyItems = supply;
            _iccRTotalCount = iccRTotalCount;
            _niccRTotalCount = niccRTotalCount;
            _rTotalCount = rTotalCount;
        }

        /// <summary>
        /// Replaces every field the constructor sets. It does not call NotifyDataSetChanged, so the
        /// new data appears only when the list next requests its views.
        /// </summary>
        internal void UpdateReturnListViewAdapter(Context context, Delivery dataModel, List<string> supply, int iccRTotalCount, double niccRTotalCount, double rTotalCount)
        {
            _Context = context;
            _directDelivery = dataModel;
            _spplyItems = supply;
            _iccRTotalCount = iccRTotalCount;
            _niccRTotalCount = niccRTotalCount;
            _rTotalCount = rTotalCount;
        }


        /// <summary>
        /// Only stores the flag; the header icon changes the next time GetHeaderView runs.
        /// </summary>
        public void UpdateToggleForExpandableListView(bool bIsexpanded)
        {
            bIsExpended = bIsexpanded;
        }
        public override int Count
        {
            // With an empty supply list the list has no rows, so no cell tables are built even
            // when the model holds returned items.
            get { return _spplyItems.Count; }
        }
        public long GetHeaderId(int position)
        {
            // Every position gets header id 0, so all rows fall under a single header drawn by
            // GetHeaderView.
            return 0;
        }

        public View GetHeaderView(int position, View convertView, ViewGroup parent)
        {

            // Any exception is caught below, so the list still receives a view, which may be only
            // partly filled.
            try
            {
                //If convertview is not avail than h=inflate new view
                convertView = convertView ?? View.Inflate(_Context, Resource.Layout.DirectDelivery_ExpandableListItem, null);

                //Implement the oprations as per the design

                ImageView imgExclaimatoryMark = (ImageView)convertView.FindViewById(Resource.Id.imgExclaimatoryMark);
                // Clears any background resource before setting the alert image, so a recycled
                // header keeps no earlier background behind the icon.
                imgExclaimatoryMark.SetBackgroundResource(0);
                imgExclaimatoryMark.SetImageResource(Resource.Drawable.DD_returnalert);
                
                TextView txtDescription = (TextView)convertView.FindViewById(Resource.Id.txtDescription);

                TextView txtNotvISASucessTotalQty = (TextView)convertView.FindViewById(Resource.Id.count);

                TextView txtTotalvISASucuess = (TextView)convertView.FindViewById(Resource.Id.txtTotalvISASucuess);


                txtDescription.Text = _Context.Resources.GetString(Resource.String.GenericHighlightedReturnTitle);
                // PadLeft pads the integer total to two characters: 5 becomes "05" and 12 stays
                // "12".
                txtTotalvISASucuess.Text = _Context.Resources.GetString(Resource.String.GenericNotcontainerqtyicctitle) + " " + _iccRTotalCount.ToString().PadLeft(2, '0');
                // The double is converted to text before padding, so 3 shows as "03", while 2.5
                // stays "2.5" because it already has three characters.
                txtNotvISASucessTotalQty.Text = _Context.Resources.GetString(Resource.String.qty) + " " + _niccRTotalCount.ToString().PadLeft(2, '0');

                ImageView imgExpended = (ImageView)convertView.FindViewById(Resource.Id.imgIccExpend);

                if (bIsExpended)
                {
                    imgExpended.SetImageResource(Resource.Drawable.DD_list_expand);
                }

                else
                {
                    imgExpended.SetImageResource(Resource.Drawable.DD_list_collapse);
                }
            }
            catch (System.Exception e)
            {
                // Logged and not rethrown, so a failing lookup or resource leaves the header
                // partly filled instead of crashing the list.
                NGLog.Logger().Error(e, "Exception");
            }
            return convertView;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The string entry is returned as a Java.Lang.Object through Xamarin's implicit string
            // conversion.
            return _spplyItems[position];
        }

        public override long GetItemId(int position)
        {
            // The position serves as the id, so an id matches the same entry only while the supply
            // list keeps its order.
            return position;
        }

        /// <summary>
        /// The tables built here depend only on _directDelivery and the stored totals, not on
        /// position, so every row position shows the same content.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {

                // A new cell is inflated on every call and the convertView argument is not reused,
                // so the rows added below never pile onto the tables of a recycled cell.
                convertView = View.Inflate(_Context, Resource.Layout.DirectDelivery_ChildViewCell1, null);


                TextView iccMaterialNumber_Label = (TextView)convertView.FindViewById(Resource.Id.txtIccMatNum);

                TableLayout tlContainerICCRDetails = convertView.FindViewById<TableLayout>(Resource.Id.containerRDetails);

                TableLayout tlNonContainerIccRDetails = convertView.FindViewById<TableLayout>(Resource.Id.nonContainerRDetails);


                
                // Width 0 with a weight makes the cells share a row's width by weight. Once the
                // number cell's weight is reset to 1 below, the three cells split a row 1:2:2, so
                // a 500 px row gives them about 100, 200 and 200 px before margins.
                TableRow.LayoutParams rowMatNumberValueLayoutParam = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.6f);
                TableRow.LayoutParams rowMatDescValueLayoutParam = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2);
                TableRow.LayoutParams rowMatSNValueLayoutParam = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2);
                TableRow.LayoutParams rowMatSNLayoutParam = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1);
                TableRow.LayoutParams rowHeaderLayoutParam = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent,3);


                rowHeaderLayoutParam.Column = 0;
                // SetMargins takes pixels in left, top, right, bottom order, so these gaps do not
                // scale with screen density.
                rowMatSNLayoutParam.SetMargins(60, 0, 0, 30);
                rowMatSNLayoutParam.Column = 0;
                rowMatNumberValueLayoutParam.SetMargins(60, 6, 0, 9);

                rowMatDescValueLayoutParam.SetMargins(13, 6, 10, 9);
                // Overrides the 1.6 weight passed to the constructor, giving the number cell one
                // fifth of the row next to the two weight-2 cells.
                rowMatNumberValueLayoutParam.Weight = 1;
                rowMatNumberValueLayoutParam.Column = 0;
                rowMatDescValueLayoutParam.Column = 1;
                // Each parameter object here is shared by the matching cell of every container row
                // built in this call.
                rowMatSNValueLayoutParam.Column = 2;

                rowMatSNValueLayoutParam.SetMargins(6, 6, 30, 9);

                iccMaterialNumber_Label = convertView.FindViewById<TextView>(Resource.Id.txtIccMatNum);

                TextView MaterialNumber_nonContainerRContent = convertView.FindViewById<TextView>(Resource.Id.txtNonContainerRMatNum);

                MaterialNumber_nonContainerRContent.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);                



                iccMaterialNumber_Label.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                // The non-container rows get their own parameter objects with the same weights and
                // columns, except for a 3 px left margin on the description instead of 13.
                TableRow.LayoutParams rowMatNumberLayoutParam1 = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.6f);
                TableRow.LayoutParams rowMatDesc_NonContainerICCRvalueLayoutParam = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2);
                TableRow.LayoutParams rowMatTotalQty_NonContainerICCRvalueLayoutParam = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2);

                rowMatNumberLayoutParam1.SetMargins(60, 6, 0, 9);
                rowMatNumberLayoutParam1.Weight = 1;

                rowMatDesc_NonContainerICCRvalueLayoutParam.SetMargins(3, 6, 10, 9);

                rowMatNumberLayoutParam1.Column = 0;
                rowMatDesc_NonContainerICCRvalueLayoutParam.Column = 1;
                rowMatTotalQty_NonContainerICCRvalueLayoutParam.Column = 2;

                rowMatTotalQty_NonContainerICCRvalueLayoutParam.SetMargins(6, 6, 30, 9);


                if (convertView == null)
                {
                    convertView = View.Inflate(_Context, Resource.Layout.DirectDelivery_ChildViewCell1, null);
                }
                // Distinct descriptions of returned type "i" items. GroupBy keeps the order in
                // which each description first appears, so the table lists descriptions in that
                // order.
                var groups = _directDelivery.DeliveryItemActual
                     .Where(s => (s.material_type == "i" && s.is_return == 1))
                     .GroupBy(g => g.material_description)
                     .Select(s => s.Key).ToList();
                // This query is not grouped, so each returned "n" or "h" item gets its own row
                // below, even when several items share a material number.
                var nwContainertheISAgroup = _directDelivery.DeliveryItemActual.Where(s => (s.material_type == "n" || s.material_type == "h") && s.is_return == 1);
                foreach (var item in groups)
                {
                    List<string> barcodes = new List<string>();
                    int sum = 0;
                    // Every returned "i" item with this description. The number and description
                    // shown come from the first match, so if several material numbers share one
                    // description, only the first is displayed.
                    var val = _directDelivery.DeliveryItemActual.Where(s => s.material_description == item && s.material_type == "i" && s.is_return == 1);
                    string materialNumber = val.Select(s => s.material_number).FirstOrDefault();
                    string materialDescription = val.Select(s => s.material_description).FirstOrDefault();
                        
                    foreach (var i in val)
                    {
                        barcodes.Add(i.barcode);
                        // Quantities that fail to parse as float under the current culture add
                        // nothing to the sum. Parsed values go through Convert.ToInt32, which
                        // rounds halves to even, so 2.5 adds 2, 3.5 adds 4 and 1.6 adds 2.
                        if (float.TryParse(i.quantity_actual, out float quantity))
                        {
                            sum += Convert.ToInt32(quantity);
                        }
                    }

                    // Barcodes joined in item order, so A1, A2 and A3 become "A1 - A2 - A3"; a
                    // group with one item shows its barcode alone.
                    string result = string.Join(" - ", barcodes);

                    // Set inside the loop, so the container heading gets its count text only when
                    // at least one group exists; otherwise it keeps the layout's own text.
                    iccMaterialNumber_Label.Text = _Context.Resources.GetString(Resource.String.GenericNotcontainerqtyicctitle) + " " + _iccRTotalCount.ToString().PadLeft(2, '0');
                    iccMaterialNumber_Label.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                    TableRow TableRowContent = new TableRow(_Context);
                    View lineView = new View(_Context);
                    lineView.SetBackgroundColor(Color.ParseColor("#BFD1D6"));

                    lineView.LayoutParameters = rowHeaderLayoutParam;

                    TableRow tableRow2Items = new TableRow(_Context);

                    TextView materialNumberValueLabel = new TextView(_Context);
                    materialNumberValueLabel.LayoutParameters = rowMatNumberValueLayoutParam;
                    materialNumberValueLabel.SetAllCaps(true);

                    TextView materialDescriptionValueLabel = new TextView(_Context);
                    materialDescriptionValueLabel.SetHorizontallyScrolling(true);
                    materialDescriptionValueLabel.LayoutParameters = rowMatDescValueLayoutParam;


                    TextView materialSerialNumberValueLabel = new TextView(_Context);
                    materialDescriptionValueLabel.Clickable = true;
                    // The description cell is one line and ellipsized, so tapping it opens a
                    // dialog titled in bold that shows the full text followed by blank lines.
                    materialDescriptionValueLabel.Click += (object a, EventArgs b) =>
                    {
                        int numLines = materialDescriptionValueLabel.LineCount;
                        StringBuilder descriptionSB = new StringBuilder();
                        descriptionSB.Append(materialDescriptionValueLabel.Text);
                        descriptionSB.AppendLine();
                        descriptionSB.AppendLine();
                        string msg = descriptionSB.ToString();

                        AlertDialog.Builder builder = new AlertDialog.Builder(convertView.Context);
                        builder.SetTitle(Android.Text.Html.FromHtml("<b>" + "Description" + "</b>"));
                        builder.SetMessage(msg);
                        builder.Create();
                        builder.Show();
                    };

                    materialNumberValueLabel.Clickable = true;
                    // Shows the material number in an untitled dialog, because the single-line
                    // cell may cut it off.
                    materialNumberValueLabel.Click += (object a, EventArgs b) =>
                    {
                        int numLines = materialDescriptionValueLabel.LineCount;

                        StringBuilder matNumberSB = new StringBuilder();
                        matNumberSB.Append(materialNumberValueLabel.Text);
                        matNumberSB.AppendLine();
                        string msg = matNumberSB.ToString();

                        AlertDialog.Builder builder = new AlertDialog.Builder(convertView.Context);
                        builder.SetMessage(msg);
                        builder.Create();
                        builder.Show();
                    };


                    materialDescriptionValueLabel.SetTextColor(Android.Graphics.Color.Black);
                    materialSerialNumberValueLabel.SetTextColor(Android.Graphics.Color.Black);
                    materialNumberValueLabel.SetTextColor(Android.Graphics.Color.Black);

                    materialSerialNumberValueLabel.LayoutParameters = rowMatSNValueLayoutParam;

                    materialSerialNumberValueLabel.Gravity = GravityFlags.Center;

                    materialDescriptionValueLabel.Gravity = GravityFlags.Center;

                    TextView matbarcodesId = new TextView(_Context);
                    matbarcodesId.LayoutParameters = rowMatSNLayoutParam;

                    // The marker value "UNKNOWN" is replaced by the localized unknown text; any
                    // other value, null included, is shown as it is.
                    if (materialNumber == "UNKNOWN")
                    {
                        materialNumberValueLabel.SetText(Resource.String.GenericUnknowntext);
                    }
                    else
                    {
                        materialNumberValueLabel.Text = materialNumber;
                    }
                    materialNumberValueLabel.Ellipsize = TextUtils.TruncateAt.End;
                    // The summed quantity has at least two digits, so 7 shows as "07" and 123 as
                    // "123".
                    materialSerialNumberValueLabel.Text = string.Format("{0:00}", sum);
                    materialDescriptionValueLabel.Text = materialDescription;
                    materialDescriptionValueLabel.SetMinWidth(200);
                    materialSerialNumberValueLabel.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                    materialNumberValueLabel.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                    materialDescriptionValueLabel.SetTextSize(ComplexUnitType.Sp, 16);
                    materialSerialNumberValueLabel.SetTextSize(ComplexUnitType.Sp, 14);
                    materialNumberValueLabel.SetTextSize(ComplexUnitType.Sp, 14);
                    materialDescriptionValueLabel.SetSingleLine(true);
                    materialDescriptionValueLabel.Ellipsize = TextUtils.TruncateAt.End;
                    materialNumberValueLabel.SetSingleLine(true);
                    matbarcodesId.Text = result;

                    matbarcodesId.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                    matbarcodesId.SetTextSize(ComplexUnitType.Sp, 12);
                    matbarcodesId.SetTextColor(Android.Graphics.Color.Black);
                    //add to tablecell
                    tableRow2Items.AddView(materialNumberValueLabel);

                    tableRow2Items.AddView(materialDescriptionValueLabel);
                    tableRow2Items.AddView(materialSerialNumberValueLabel);
                    TableRowContent.AddView(matbarcodesId);
                    //add to tablelyout
                    tlContainerICCRDetails.AddView(tableRow2Items);
                    tlContainerICCRDetails.AddView(TableRowContent);

                }
                // Rows are appended to the non-container table in the order the query yields items
                // from DeliveryItemActual.
                foreach (var item in nwContainertheISAgroup)
                {
                    TableRow nonContainerICCRowValue = new TableRow(_Context);

                    // Like the container heading, this heading gets its quantity text only when at
                    // least one returned "n" or "h" item exists.
                    MaterialNumber_nonContainerRContent.Text = _Context.Resources.GetString(Resource.String.qty) + " " + _niccRTotalCount.ToString().PadLeft(2, '0');
                    MaterialNumber_nonContainerRContent.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                    TextView nonContainer_rowContent = new TextView(_Context);
                    nonContainer_rowContent.LayoutParameters = rowMatNumberLayoutParam1;
                    nonContainer_rowContent.SetAllCaps(true);

                    TextView nonContainerRow_materialDescriptionValueLabel = new TextView(_Context);
                    nonContainerRow_materialDescriptionValueLabel.LayoutParameters = rowMatDesc_NonContainerICCRvalueLayoutParam;

                    TextView nonContainerRow_materialNonContainerSNValueLabel = new TextView(_Context);
                    nonContainerRow_materialNonContainerSNValueLabel.LayoutParameters = rowMatTotalQty_NonContainerICCRvalueLayoutParam;

                    nonContainerICCRowValue.AddView(nonContainer_rowContent);
                    nonContainerICCRowValue.AddView(nonContainerRow_materialDescriptionValueLabel);
                    nonContainerICCRowValue.AddView(nonContainerRow_materialNonContainerSNValueLabel);

                    nonContainer_rowContent.Text = item.material_number;
                    nonContainerRow_materialDescriptionValueLabel.SetMinWidth(200);
                    nonContainerRow_materialDescriptionValueLabel.SetHorizontallyScrolling(true);

                    nonContainerRow_materialNonContainerSNValueLabel.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                    nonContainer_rowContent.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                    nonContainerRow_materialDescriptionValueLabel.SetTextSize(ComplexUnitType.Sp, 16);
                    nonContainerRow_materialNonContainerSNValueLabel.SetTextSize(ComplexUnitType.Sp, 14);
                    nonContainer_rowContent.SetTextSize(ComplexUnitType.Sp, 14);

                    nonContainer_rowContent.SetSingleLine(true);
                    // Shows this item's own quantity, formatted by CommonBase.GetFormatedQuantity
                    // rather than summed as the container rows are.
                    nonContainerRow_materialNonContainerSNValueLabel.Text = CommonBase.GetFormatedQuantity(item.quantity_actual);
                    nonContainerRow_materialNonContainerSNValueLabel.Gravity = GravityFlags.Center;
                    nonContainerRow_materialDescriptionValueLabel.Text = item.material_description;
                    nonContainerRow_materialDescriptionValueLabel.SetSingleLine(true);
                    nonContainerRow_materialDescriptionValueLabel.Ellipsize = TextUtils.TruncateAt.End;
                    nonContainerRow_materialDescriptionValueLabel.SetTextColor(Android.Graphics.Color.Black);
                    nonContainerRow_materialNonContainerSNValueLabel.SetTextColor(Android.Graphics.Color.Black);
                    nonContainer_rowContent.SetTextColor(Android.Graphics.Color.Black);

                    // Opens the same full-description dialog as the container rows, built from
                    // this row's label at the time of the tap.
                    nonContainerRow_materialDescriptionValueLabel.Click += (object a, EventArgs b) =>
                    {
                        int numLines = nonContainerRow_materialDescriptionValueLabel.LineCount;
                        StringBuilder descriptionSB = new StringBuilder();
                        descriptionSB.Append(nonContainerRow_materialDescriptionValueLabel.Text);
                        descriptionSB.AppendLine();
                        descriptionSB.AppendLine();
                        string msg = descriptionSB.ToString();

                        AlertDialog.Builder builder = new AlertDialog.Builder(convertView.Context);
                        builder.SetTitle(Android.Text.Html.FromHtml("<b>" + "Description" + "</b>"));
                        builder.SetMessage(msg);
                        builder.Create();
                        builder.Show();
                    };
                    tlNonContainerIccRDetails.AddView(nonContainerICCRowValue);
                }

            }
            catch (System.Exception e)
            {
                // Logged and swallowed; the caller gets the cell as it stood when the exception
                // occurred, which may contain only some of the rows.
                NGLog.Logger().Error(e, "Exception");
            }
            return convertView;
        }
    }
}
