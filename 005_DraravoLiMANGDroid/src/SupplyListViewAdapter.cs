/*
 * Renders a delivery's supplied materials in a sticky-header list. The list has one header,
 * showing the ICC and non-ICC totals and an expand/collapse arrow, and rows built from the
 * Delivery's DeliveryItemActual entries. The number of rows comes from the supply string list, but
 * GetView builds every row's content from the whole delivery and ignores its position. The
 * constructor and UpdateSupplyListViewAdapter store the same six values.
 * UpdateToggleForExpandableListView only changes which arrow the header shows the next time it is
 * drawn. ICC items (material_type "i") are grouped by description, with their quantities summed
 * and barcodes joined. Non-ICC items ("n" or "h") get one row each, and return items are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Views;
using Android.Widget;
using StickyListHeaders;
using Draravo.LiMA_NG.Model;
using Android.App;
using Android.Graphics;
using Color = Android.Graphics.Color;
using Android.Text;
using Draravo.LiMA_NG.Common;
using Android.Telephony;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Supply list view adapter class.
    /// </summary>
    public class SupplyListViewAdapter : BaseAdapter, IStickyListHeadersAdapter
    {
        private LayoutInflater m_Inflater;
        private Context _Context;
        /// <summary>
        /// The delivery whose DeliveryItemActual entries fill both tables in GetView.
        /// </summary>
        Delivery _directDelivery = new Delivery();
        /// <summary>
        /// Non-ICC total shown in the header and the row title. It is a double, so a value such as
        /// 2.5 prints with its fraction.
        /// </summary>
        double _niccTotalCount;
        int _iccTotalCount;
        double _sTotalCount;
        /// <summary>
        /// Expanded state, read only by GetHeaderView to pick the arrow image.
        /// </summary>
        private bool bIsExpended;
        /// <summary>
        /// Loaded once per adapter instance, when the adapter is constructed.
        /// </summary>
        Typeface customFontTypeMed = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");

        /// <summary>
        /// Used only for Count and GetItem. Row content does not come from these strings.
        /// </summary>
        List<string> _spplyItems = new List<string>();

        public SupplyListViewAdapter(Context context, Delivery dataModel, List<string> supply, int iccTotalCount, double niccTotalCount, double sTotalCount)
        {
            _Context = context;
            _directDelivery = dataModel;
            _spplyItems = supply;
            _iccTotalCount = iccTotalCount;
            _niccTotalCount = niccTotalCount;
            _sTotalCount = sTotalCount;
        }

        /// <summary>
        /// Only replaces the stored values. It does not ask the list to redraw.
        /// </summary>
        internal void UpdateSupplyListViewAdapter(Context context, Delivery dataModel, List<string> supply, int iccTotalCount, double niccTotalCount, double sTotalCount)
        {
            _Context = context;
            _directDelivery = dataModel;
            _spplyItems = supply;
            _iccTotalCount = iccTotalCount;
            _niccTotalCount = niccTotalCount;
            _sTotalCount = sTotalCount;
        }
        public override int Count
        {
            get { return _spplyItems.Count; }
        }
        public long GetHeaderId(int position)
        {
            // Every position returns 0, so all rows share the single header.
            return 0;
        }
        public void UpdateToggleForExpandableListView(bool bIsexpanded)
        {
            bIsExpended = bIsexpanded;
        }
        public View GetHeaderView(int position, View convertView, ViewGroup parent)
        {
            View vi = convertView;
            try
            {


                if (convertView == null)
                {
                    // A recycled header view is reused. A new one is inflated only when none is
                    // supplied.
                    vi = View.Inflate(_Context, Resource.Layout.ExpandableSupply, null);
                }
                TextView text = vi.FindViewById<TextView>(Resource.Id.txt_northt_wind_orientation);
                TextView nonICC = vi.FindViewById<TextView>(Resource.Id.nonicc);
                TextView ICC = vi.FindViewById<TextView>(Resource.Id.icc);
                ImageView imgHandle = vi.FindViewById<ImageView>(Resource.Id.toggle);
                if (bIsExpended == true)
                {
                    imgHandle.SetImageResource(Resource.Drawable.ButtonToggleUp);

                }
                else
                {
                    imgHandle.SetImageResource(Resource.Drawable.ButtonToggleDown);

                }

                // PadLeft makes the count at least two characters. For example, 5 becomes "05" and
                // 12 stays "12".
                ICC.Text = _Context.Resources.GetString(Resource.String.ICCTitle) + " " + _iccTotalCount.ToString().PadLeft(2, '0');

                // For the double total, 5.0 prints as "5" and becomes "05". A value of 2.5 prints
                // as "2.5" and is already long enough, so it is not padded.
                nonICC.Text = _Context.Resources.GetString(Resource.String.NON_ICCTitle) + " " + _niccTotalCount.ToString().PadLeft(2, '0');
            }
            catch(Exception Ex)
            {
                NGLog.Logger().Error(Ex, "Exception");
             }
            return vi;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The string is implicitly converted to a Java.Lang.Object for the base adapter
            // contract.
            return _spplyItems[position];

        }

        public override long GetItemId(int position)
        {
            return position;
        }




        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View vi = convertView;
            try { 

            // A new SupplyListView layout is inflated on every call and the incoming convertView
            // is discarded. Both tables are then rebuilt from scratch.
            vi = Android.Views.View.Inflate(_Context, Resource.Layout.SupplyListView, null);
            TextView ICCText = vi.FindViewById<TextView>(Resource.Id.icc_pcs);
             TableLayout iccTableLayout = vi.FindViewById<TableLayout>(Resource.Id.iccTable);
             TableLayout nonIccTable = vi.FindViewById<TableLayout>(Resource.Id.nonIccTable);
            // FOR ICC                   
             TableRow.LayoutParams labelLParamsICC = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.6f);

             TableRow.LayoutParams packetQauntityLParamsICC = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.6f);

             TableRow.LayoutParams textViewLParamsICC = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2f);
             
             // Margins are left, top, right and bottom, in pixels. These parameter objects are
             // shared by every row built in the loops below.
             labelLParamsICC.SetMargins(60, 6, 0, 9);
             labelLParamsICC.Weight = 1;

             labelLParamsICC.Column = 0;
             packetQauntityLParamsICC.Column = 1;
             textViewLParamsICC.Column = 2;

             textViewLParamsICC.SetMargins(6, 6, 30, 9);

             packetQauntityLParamsICC.SetMargins(13, 6, 10, 9);
            // leftmargin, topmargin, rightmargin, bottommargin
           
            TextView PacketQauntityLabelICC = vi.FindViewById<TextView>(Resource.Id.icc_pcs);
            PacketQauntityLabelICC.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

            // FOR NON ICC                   
            TableRow.LayoutParams labelLParamsNonICC = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.6f);

             TableRow.LayoutParams packetQauntityLParamsNonICC = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2);

             TableRow.LayoutParams textViewLParamsNonICC = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2f);
             TableRow.LayoutParams textViewLParamSNonIccUnique = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f);

             // Full width and 3 pixels high, for the separator line view.
             TableRow.LayoutParams dashLine = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, 3);

            dashLine.Column = 0;
                textViewLParamSNonIccUnique.SetMargins(60, 0, 0, 30);

                textViewLParamSNonIccUnique.Column = 0;
                labelLParamsNonICC.SetMargins(60, 6, 0, 9);
             labelLParamsNonICC.Weight = 1;
             packetQauntityLParamsNonICC.SetMargins(3, 6, 10, 9);
             labelLParamsNonICC.Column = 0;
             packetQauntityLParamsNonICC.Column = 1;
             textViewLParamsNonICC.Column = 2;
             textViewLParamsNonICC.SetMargins(6, 6, 30, 9);
            // leftmargin, topmargin, rightmargin, bottommargin
            TextView PacketQauntityonNonIcc = vi.FindViewById<TextView>(Resource.Id.nonicc_pcs);
            PacketQauntityonNonIcc.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
            // Distinct descriptions of non-returned ICC items. Each description produces one
            // description row and one barcode row in the ICC table.
            var result = _directDelivery.DeliveryItemActual.Where(s => (s.material_type == "i") && s.is_return == 0).GroupBy(g => g.material_description).Select(s => s.Key).ToList();
            // Non-returned non-ICC items. These are not grouped, so each item gets its own row.
            var nonIccSupply = (_directDelivery.DeliveryItemActual.Where(s => (s.material_type == "n" || s.material_type == "h") && s.is_return == 0));

            foreach (var item in result)
            {
                int ICCSum = 0;
                // All non-returned ICC items with this description. The material number and
                // description shown are taken from the first of them.
                var iccSupplyList = _directDelivery.DeliveryItemActual.Where(s => (s.material_description == item && s.material_type == "i") && s.is_return == 0);
                var ItemCode = iccSupplyList.Select(s => s.material_number).FirstOrDefault();
                var MatDesc = iccSupplyList.Select(s => s.material_description).FirstOrDefault();
                List<string> barcodes = new List<string>();

                foreach (var supplyItem in iccSupplyList)
                {

                    barcodes.Add(supplyItem.barcode);
                    float quantity;
                    // Quantities that fail to parse are skipped. Parsed values are rounded to the
                    // nearest integer before adding, with halves going to the even number, so 2.5
                    // adds 2 and 3.5 adds 4. For example, "1.6" and "2" sum to 4.
                    if (float.TryParse(supplyItem.quantity_actual, out quantity))
                    {
                        ICCSum = ICCSum + Convert.ToInt32(quantity);
                    }


                }
                // Barcodes are joined in list order. For example, two items give "A - B", and a
                // single item gives just its barcode.
                string ItemStr = string.Join(" - ", barcodes);
                // Set again on every pass with the same text. If there are no ICC items, the label
                // keeps its layout text.
                ICCText.Text = _Context.Resources.GetString(Resource.String.ICCTitle) + " " + _iccTotalCount.ToString().PadLeft(2, '0');
                ICCText.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                TableRow descRow = new TableRow(_Context);
                TableRow serialNoRow = new TableRow(_Context);
                View lines = new View(_Context);
                lines.SetBackgroundColor(Color.ParseColor("#BFD1D6"));
                lines.LayoutParameters = dashLine;

                TableRow serialNumbersRow = new TableRow(_Context);

                TextView tv = new TextView(_Context);
                tv.LayoutParameters = labelLParamsICC;
                tv.SetAllCaps(true);
                
                TextView descTv = new TextView(_Context);
                descTv.LayoutParameters = packetQauntityLParamsICC;
                TextView iccSumTv = new TextView(_Context); 
               
                descTv.Clickable = true;
                // The description cell is single-line and ellipsized, so tapping it shows the full
                // text in an alert titled Description.
                descTv.Click += delegate (object sender, System.EventArgs e)
                {
                    var numLines = descTv.LineCount;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(descTv.Text);
                    sb.AppendLine();
                    sb.AppendLine();
                    var popuptext = sb.ToString();


                    Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(vi.Context);
                    dialog.SetTitle(Html.FromHtml("<b>Description</b>"));
                    dialog.SetMessage(popuptext);
                    dialog.Create();
                    dialog.Show();

                };




                tv.Clickable = true;
                // Tapping the material-code cell shows its text in an untitled alert.
                tv.Click += delegate (object sender, System.EventArgs e)
                {
                    var numLines = descTv.LineCount;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(tv.Text);
                    sb.AppendLine();

                    var popuptext = sb.ToString();


                    Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(vi.Context);

                    dialog.SetMessage(popuptext);
                    dialog.Create();
                    dialog.Show();
                };
                iccSumTv.LayoutParameters = textViewLParamsICC;
                TextView serialNo = new TextView(_Context);
                serialNo.LayoutParameters = textViewLParamSNonIccUnique;
                // A material number of "UNKNOWN" is shown as the MemoInfoLabel string instead.
                if (ItemCode == "UNKNOWN")
                {
                        tv.SetText(Resource.String.MemoInfoLabel);
                }
                else
                {
                    tv.Text = ItemCode;
                }

                // "{0:00}" pads the sum to two digits, so 4 becomes "04" and 123 stays "123".
                iccSumTv.Text = string.Format("{0:00}", ICCSum);

                descTv.Gravity = GravityFlags.Center;
                iccSumTv.Gravity = GravityFlags.Center;
                
               
                descTv.Text = MatDesc;
                // Minimum width in pixels. It keeps the description column readable when other
                // columns are wide.
                descTv.SetMinWidth(300);
                tv.Ellipsize = TextUtils.TruncateAt.End;
                tv.SetSingleLine(true);                
                descTv.SetHorizontallyScrolling(true);
                descTv.Ellipsize = TextUtils.TruncateAt.End;
                descTv.SetSingleLine();
               
                descTv.SetTextSize(Android.Util.ComplexUnitType.Sp, 14.0f);
                iccSumTv.SetTextSize(Android.Util.ComplexUnitType.Sp, 14.0f);
                tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 14.0f);


                iccSumTv.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                tv.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                
                descTv.SetTextColor(Color.Black);
                iccSumTv.SetTextColor(Color.Black);
                tv.SetTextColor(Color.Black);
                serialNo.SetTextColor(Color.Black);

                serialNo.Text = ItemStr;
                serialNo.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                serialNo.SetTextSize(Android.Util.ComplexUnitType.Sp, 12.0f);
                

                descRow.AddView(tv);
                descRow.AddView(descTv);
                descRow.AddView(iccSumTv);
                serialNoRow.AddView(serialNo);
                serialNumbersRow.AddView(lines);
                iccTableLayout.AddView(descRow);
                iccTableLayout.AddView(serialNoRow);

            }
            foreach (var itemElement in nonIccSupply)
            {
                {
                    {

                        // Set inside the loop, so the non-ICC title is filled only when at least
                        // one non-ICC item exists.
                        PacketQauntityonNonIcc.Text = _Context.Resources.GetString(Resource.String.NON_ICCTitle) + " " + _niccTotalCount.ToString().PadLeft(2, '0');
                        PacketQauntityonNonIcc.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                        TableRow descRow = new TableRow(_Context);

                        TextView tv = new TextView(_Context);
                        tv.LayoutParameters = labelLParamsNonICC;
                        tv.SetAllCaps(true);
                        TextView descTv = new TextView(_Context);
                        descTv.SetMinWidth(300);
                        descTv.LayoutParameters = packetQauntityLParamsNonICC;
                        TextView qty = new TextView(_Context);
                        qty.LayoutParameters = textViewLParamsNonICC;
                        descRow.AddView(tv);
                        descRow.AddView(descTv);
                        descRow.AddView(qty);
                        descTv.SetTextColor(Color.Black);
                        qty.SetTextColor(Color.Black);
                        tv.SetTextColor(Color.Black);
                        tv.Text = itemElement.material_number;
                        tv.SetSingleLine(true);
                        descTv.SetTextSize(Android.Util.ComplexUnitType.Sp, 16.0f);
                        qty.SetTextSize(Android.Util.ComplexUnitType.Sp, 14.0f);
                        tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 14.0f);
                        qty.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                        tv.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                        qty.Text = CommonBase.GetFormatedQuantity(itemElement.quantity_actual);
                        qty.Gravity = GravityFlags.Center;
                        descTv.Text = itemElement.material_description;
                        descTv.SetSingleLine(true);
                        descTv.SetHorizontallyScrolling(true);
                        descTv.Ellipsize = TextUtils.TruncateAt.End;
                        // Same full-description popup as the ICC rows. Attaching a click listener
                        // also makes the view clickable.
                        descTv.Click += delegate (object sender, System.EventArgs e)
                        {
                            var numLines = descTv.LineCount;
                            StringBuilder sb = new StringBuilder();
                            sb.Append(descTv.Text);
                            sb.AppendLine();
                            sb.AppendLine();
                            var popuptext = sb.ToString();


                            Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(vi.Context);
                            dialog.SetTitle(Html.FromHtml("<b>Description</b>"));
                            dialog.SetMessage(popuptext);
                            dialog.Create();
                            dialog.Show();

                        };

                        nonIccTable.AddView(descRow);
                    }
                }
            }
            }
            catch (Exception Ex)
            {
                // The error is logged and the partly filled layout is still returned.
                NGLog.Logger().Error(Ex, "Exception");
            }
            return vi;
            }
    }
}
