/*
 * Fills a sticky-header list that summarises a delivery being finalised, split into ICC material
 * (type "i") and NICC material (types "n" or "h"). The owner passes in the delivery entries, a
 * supply list that only sets the row count, the four actual/planned totals and a return flag,
 * either through the constructor or later through UpdateFinaliseStickyListAdapter. Every position
 * shares one header, which GetHeaderView draws from the stored totals and from the expand flag set
 * by UpdateToggleForExpandableListView. GetView inflates a fresh row view on each call. It groups
 * the entries that match the return flag by material number and hands each group to
 * CreateICCLayout or CreateNICCLayout, which append table rows. Tapping a description opens a
 * dialog with its full text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using StickyListHeaders;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// This is a custom adapter class to hold the Summary of Finalise delivery
    /// </summary>
    public class FinaliseStickyListAdapter : BaseAdapter, IStickyListHeadersAdapter
    {
        /// <summary>
        /// Compared with each entry's is_return to pick which entries are summarised; the value 1
        /// also switches the header to its return styling.
        /// </summary>
        int isReturn;
        /// <summary>
        /// Only its size and element strings are used: Count and GetItem read it, but the rendered
        /// rows come from deliveryModel.
        /// </summary>
        List<string> items = new List<string>();
        /// <summary>
        /// Read by GetHeaderView to choose between the Minus and Plus toggle images.
        /// </summary>
        bool isExpanded;
        /// <summary>
        /// The four totals are shown as "actual/planned" in the header and in the section captions;
        /// they are taken as given and not recomputed from deliveryModel.
        /// </summary>
        float actualNICCCount;
        float actualICCCount;
        float plannedNICCCount;
        float plannedICCCount;
        Context context;
        List<SingleDeliveryModel> deliveryModel;

        /// <summary>
        /// Loaded from the application's assets once per adapter instance, during field
        /// initialisation, and used for every bold label in the header and rows.
        /// </summary>
        Typeface customFontTypeMed = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");

        #region constructor
        /// <summary>
        /// The totals arrive in the order actual ICC, planned ICC, actual NICC, planned NICC, which
        /// differs from the field declaration order, so callers must pass them positionally in this
        /// order.
        /// </summary>
        public FinaliseStickyListAdapter(Context context, List<SingleDeliveryModel> dataModel, List<string> supply, float actualICCCount, float plannedICCCount, float actualNICCCount, float plannedNICCCount, int isReturn)
        {
            this.context = context;
            this.deliveryModel = dataModel;
            this.items = supply;
            this.isReturn = isReturn;
            // The arguments are already float, so Convert.ToSingle returns them unchanged.
            this.actualICCCount = Convert.ToSingle(actualICCCount);
            this.actualNICCCount = Convert.ToSingle(actualNICCCount);
            this.plannedICCCount = Convert.ToSingle(plannedICCCount);
            this.plannedNICCCount = Convert.ToSingle(plannedNICCCount);
        }
        #endregion

        #region UpdateFinaliseStickyListAdapter
        /// <summary>
        /// Replaces all state with the same arguments and order as the constructor; the new data
        /// appears only when the list next asks for its header and rows.
        /// </summary>
        internal void UpdateFinaliseStickyListAdapter(Context context, List<SingleDeliveryModel> dataModel, List<string> supply, float actualICCCount, float plannedICCCount, float actualNICCCount, float plannedNICCCount, int isReturn)
        {
            this.context = context;
            this.deliveryModel = dataModel;
            this.items = supply;
            this.isReturn = isReturn;
            this.actualICCCount = Convert.ToSingle(actualICCCount);
            this.actualNICCCount = Convert.ToSingle(actualNICCCount);
            this.plannedICCCount = Convert.ToSingle(plannedICCCount);
            this.plannedNICCCount = Convert.ToSingle(plannedNICCCount);
        }
        #endregion

        #region UpdateToggleForExpandableListView
        /// <summary>
        /// Stores the flag only; the toggle image changes the next time GetHeaderView runs.
        /// </summary>
        public void UpdateToggleForExpandableListView(bool bIsexpanded)
        {
            this.isExpanded = bIsexpanded;
        }
        #endregion

        #region Count
        public override int Count
        {
            // The row count follows the supply list, not the number of materials in deliveryModel.
            get { return items.Count; }
        }
        #endregion

        #region GetHeaderId
        public long GetHeaderId(int position)
        {
            // Returning the same id for every position makes all rows share a single sticky
            // header.
            return 0;
        }
        #endregion

        #region GetHeaderView
        /// <summary>
        /// Reuses convertView when the list supplies one, so every label and image set here must be
        /// overwritten on each call rather than assumed to be in a default state.
        /// </summary>
        public View GetHeaderView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                //Reuse the header view if it has already been created
                convertView = convertView ?? View.Inflate(context, Resource.Layout.finalise_item_header, null);

                TextView niccdspTotal = (TextView)convertView.FindViewById(Resource.Id.nicccount);
                TextView iccdspTotal = (TextView)convertView.FindViewById(Resource.Id.iccCount);
                TextView hiddenICCView = (TextView)convertView.FindViewById(Resource.Id.totalCount);
                // Each total appends to its resource caption; for example actual 3 and planned 5
                // give "3/5" after the caption.
                iccdspTotal.Text = context.Resources.GetString(Resource.String.icccount) + string.Format("{0}/{1}", actualICCCount, plannedICCCount);
                niccdspTotal.Text = context.Resources.GetString(Resource.String.nicccount) + string.Format("{0}/{1}", actualNICCCount, plannedNICCCount);
                // Sums ICC and NICC; with ICC 3/5 and NICC 4/6 this shows "7/11".
                hiddenICCView.Text = string.Format("{0}/{1}", Convert.ToSingle(actualICCCount + actualNICCCount), Convert.ToSingle(plannedICCCount + plannedNICCCount));

                //Set the background colour of the ICC Header when return
                if (isReturn == 1)
                {
                    ImageView circleIcon = (ImageView)convertView.FindViewById(Resource.Id.circleImgView);
                    // Clears the background so that only the red ICC circle image is shown for
                    // returns.
                    circleIcon.SetBackgroundResource(0);
                    circleIcon.SetImageResource(Resource.Drawable.ICCCircleRed);

                    TextView niccHeader = (TextView)convertView.FindViewById(Resource.Id.niccHeader);
                    // For returns the NICC caption is replaced by the plain NICC string, without
                    // counts.
                    niccHeader.Text = context.Resources.GetString(Resource.String.nicc);
                }

                //Set the toggle button's state
                ImageView imgToggle = (ImageView)convertView.FindViewById(Resource.Id.toggle);
                imgToggle.SetImageResource(isExpanded ? Resource.Drawable.Minus : Resource.Drawable.Plus);

            }
            catch (Exception ex)
            {
                // Any lookup or cast failure is logged, and the possibly half-filled view is still
                // returned.
                NGLog.Logger().Error(ex, "Exception");
            }

            return convertView;
        }
        #endregion

        #region GetItem
        public override Java.Lang.Object GetItem(int position)
        {
            // Throws ArgumentOutOfRangeException for a position outside the supply list; the
            // string is converted implicitly to a Java object.
            return items[position];
        }
        #endregion

        #region GetItemId
        public override long GetItemId(int position)
        {
            // Positions double as ids, so ids are stable only while the supply list keeps its
            // order.
            return position;
        }
        #endregion

        #region GetView
        /// <summary>
        /// This method returns the summary of Finalse Delivery i.e. summary of Both ICC & NICC present in Supply Plan
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            try
            {
                // Always inflates a new view rather than reusing convertView, so table rows added
                // below never pile up across repeated calls. The content does not depend on
                // position, so each row shows the full summary.
                convertView = View.Inflate(context, Resource.Layout.finalise_sub_item, null);

                //Find the table layouts created
                TableLayout iccdspTab = convertView.FindViewById<TableLayout>(Resource.Id.sticky_list_suplly_tablelayout);
                TableLayout niccdspTab = convertView.FindViewById<TableLayout>(Resource.Id.nicc_sticky_list_suplly_tablelayout);

                // Width 0 with a weight lets the row share its width by weight. After the
                // overrides below, both column sets end up with weights 1, 2 and 1.
                TableRow.LayoutParams IfrsParms = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.6f);
                TableRow.LayoutParams IscnParms = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2f);
                TableRow.LayoutParams IthrParms = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2f);

                TableRow.LayoutParams frsParms = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.6f);
                TableRow.LayoutParams scnParms = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2f);
                TableRow.LayoutParams thrParms = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 2f);

                // Barcode line parameters: weight 1 in column 0, with a 60 px left indent and a 30
                // px bottom gap that separates one ICC material from the next.
                TableRow.LayoutParams barCdParms = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f);

                // Full-width strip, 3 px high, used for the separator line.
                TableRow.LayoutParams sprtParms = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, 3);

                // Margins are left, top, right and bottom in pixels; the 60 px left indent matches
                // the barcode line so the two rows align.
                frsParms.SetMargins(60, 6, 0, 9);
                frsParms.Weight = 1f;
                frsParms.Column = 0;
                scnParms.Column = 1;
                thrParms.Column = 2;
                thrParms.Weight = 1f;
                thrParms.SetMargins(6, 6, 30, 9);
                // The ICC description column has a 13 px left margin, while the NICC one gets only
                // 3 px.
                scnParms.SetMargins(13, 6, 10, 9);

                TextView iccHeader = convertView.FindViewById<TextView>(Resource.Id.icchdr);
                TextView niccHeader = convertView.FindViewById<TextView>(Resource.Id.niccHeader);
                niccHeader.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                iccHeader.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

                sprtParms.Column = 0;

                IfrsParms.SetMargins(60, 6, 0, 9);
                IfrsParms.Weight = 1f;
                IscnParms.SetMargins(3, 6, 10, 9);
                IfrsParms.Column = 0;
                IscnParms.Column = 1;
                IthrParms.Column = 2;
                IthrParms.Weight = 1f;
                IthrParms.SetMargins(6, 6, 30, 9);
                barCdParms.SetMargins(60, 0, 0, 30);
                barCdParms.Column = 0;

                if (convertView == null)
                {
                    convertView = Android.Views.View.Inflate(context, Resource.Layout.finalise_sub_item, null);
                }

                // Both queries are deferred and run when the foreach loops below enumerate them.
                // The filter compares material_type case-sensitively. For example, two "i" entries
                // for material M1 with actual quantities 2 and 3 form one item with
                // quantity_actual "5".
                var infoWithLINQ = from s in deliveryModel
                                   where ((s.material_type == "i") && (s.is_return == isReturn))
                                   group s by s.material_number into g
                                   select new DeliveryItemActual
                                   {
                                       // Sums are computed as float and then stored as strings.
                                       quantity_actual = g.Sum(c => Convert.ToSingle(c.quantityActual)).ToString(),
                                       quantity_planned = g.Sum(cb => Convert.ToSingle(cb.quantityPlanned)).ToString(),
                                       material_description = g.Select(m => m.material_description).FirstOrDefault(),
                                       material_number = g.Select(n => n.material_number).FirstOrDefault()
                                   };

                //Query to fetch NICC items from the List
                var infoWithLINQNICC = from s in deliveryModel
                                        where ((s.material_type == "n" || s.material_type == "h") && (s.is_return == isReturn))
                                        group s by s.material_number into g
                                        select new DeliveryItemActual
                                        {
                                            quantity_actual = g.Sum(c => Convert.ToSingle(c.quantityActual)).ToString(),
                                            quantity_planned = g.Sum(cd => Convert.ToSingle(cd.quantityPlanned)).ToString(),
                                            material_number = g.Select(m => m.material_number).FirstOrDefault(),
                                            material_description = g.Select(m => m.material_description).FirstOrDefault()
                                        };

                //Loop through the ICC result and add them in the table layout
                foreach (var item in infoWithLINQ)
                {
                    // The same LayoutParams instances are passed for every material, so all rows
                    // share them, and changing one later would affect every row.
                    CreateICCLayout(convertView, iccdspTab, frsParms, scnParms, thrParms, barCdParms, sprtParms, iccHeader, item);
                }

                //Loop through the NICC result and add them in the table layout
                foreach (var item in infoWithLINQNICC)
                {
                    CreateNICCLayout(convertView, niccdspTab, IfrsParms, IscnParms, IthrParms, niccHeader, item);
                }
            }
            catch (Exception ex)
            {
                // An exception here leaves the tables partly filled; it is only logged.
                NGLog.Logger().Error(ex, "Exception");
            }

            return convertView;
        }
        #endregion

        #region CreateNICCLayout
        /// <summary>
        /// This method creates a row with NICC Data.
        /// </summary>
        private void CreateNICCLayout(View convertView, TableLayout niccdspTab, TableRow.LayoutParams frsParms, TableRow.LayoutParams scnParms, TableRow.LayoutParams thrParms,
            TextView nicHeader, DeliveryItemActual item)
        {
            //Set Label texts
            nicHeader.Text = context.Resources.GetString(Resource.String.nicc) + string.Format("{0}/{1}", actualNICCCount, plannedNICCCount);
            // Rewritten for every NICC item with the same totals; if there are no NICC items, the
            // caption keeps its layout text.
            nicHeader.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
            TableRow tr = new TableRow(context);
            TextView matNum = new TextView(context);
            TextView matDesc = new TextView(context);
            TextView quantity = new TextView(context);

            // Assigns the same shared parameter objects that GetView built, giving columns 0, 1
            // and 2.
            matNum.LayoutParameters = frsParms;
            matNum.SetAllCaps(true);
            matDesc.LayoutParameters = scnParms;
            quantity.LayoutParameters = thrParms;

            tr.AddView(matNum);
            tr.AddView(matDesc);
            tr.AddView(quantity);

            // Minimum width in pixels, so that short descriptions still take up their column.
            matDesc.SetMinWidth(300);

            matDesc.SetTextColor(Android.Graphics.Color.Black);
            quantity.SetTextColor(Android.Graphics.Color.Black);
            matNum.SetTextColor(Android.Graphics.Color.Black);

            matNum.Text = item.material_number;
            matNum.SetSingleLine(true);
            matDesc.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
            quantity.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
            matNum.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
            quantity.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
            matNum.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
            // quantity_planned was produced by float.ToString in GetView and is parsed back here,
            // so "5" is shown as 5.
            quantity.Text = string.Format("{0}/{1}", item.quantity_actual, Convert.ToSingle(item.quantity_planned));
            quantity.Gravity = GravityFlags.Center;
            matDesc.Text = item.material_description;
            // Single-line, horizontally scrolling and ellipsized at the end, so long descriptions
            // are cut to one line; the click handler below shows the full text.
            matDesc.SetSingleLine(true);
            matDesc.SetHorizontallyScrolling(true);
            matDesc.Ellipsize = Android.Text.TextUtils.TruncateAt.End;

            //Set OnClickListener on the label to show the Materials Description 
            matDesc.Click += delegate
            {
                int lineCount = matDesc.LineCount;
                // The full text is followed by two line breaks, which leave space under the
                // message in the dialog.
                StringBuilder builder = new StringBuilder();
                builder.Append(matDesc.Text);
                builder.AppendLine();
                builder.AppendLine();
                string alertText = builder.ToString();

                // Uses the row view's context, which is the adapter's context that was passed to
                // Inflate.
                var alert = new AlertDialog.Builder(convertView.Context);
                alert.SetTitle(Android.Text.Html.FromHtml("<b>Description</b>"));
                alert.SetMessage(alertText);
                alert.Create();
                alert.Show();

            };

            // Each NICC material adds a single row to the NICC table.
            niccdspTab.AddView(tr);
        }
        #endregion

        #region CreateICCLayout
        /// <summary>
        /// This Method creates a row with the ICC Data.
        /// </summary>
        /// <param name="convertView"></param>
        /// <param name="iccdspTab"></param>
        /// <param name="IfrsParms"></param>
        /// <param name="IscnParms"></param>
        /// <param name="IthrParms"></param>
        /// <param name="barCdParms"></param>
        /// <param name="sprtParms"></param>
        private void CreateICCLayout(View convertView, TableLayout iccdspTab, TableRow.LayoutParams IfrsParms, TableRow.LayoutParams IscnParms, TableRow.LayoutParams IthrParms,
            TableRow.LayoutParams barCdParms, TableRow.LayoutParams sprtParms, TextView iccHeader, DeliveryItemActual item)
        {
            //Get the barcode items
            List<string> barCodes = new List<string>();
            // Starts at 0 rather than null, because adding to a null float? would leave it null.
            float? plannedQty = 0;
            float? actualQty = 0;

            // Applies the same filter as the ICC group plus this material number, so the totals
            // below match the group's sums. The query also collects each entry's barcode, and it
            // is enumerated three times.
            var barcodeLINQ = from s in deliveryModel
                              where (s.material_number == item.material_number && s.material_type == "i" && s.is_return == isReturn)
                              select s;

            // The number and description come from the first matching entry; later entries with a
            // different description are ignored.
            string matNum = barcodeLINQ.Select(s => s.material_number).FirstOrDefault();
            string matDescription = barcodeLINQ.Select(s => s.material_description).FirstOrDefault();

            foreach (var itms in barcodeLINQ)
            {
                // One barcode per entry, duplicates included.
                barCodes.Add(itms.barcode);
                plannedQty += Convert.ToSingle(itms.quantityPlanned);
                actualQty += Convert.ToSingle(itms.quantityActual);
            }

            //Concatanate the barcodes found
            string barCodeJoined = barCodes.Count > 0 ? barCodes.Aggregate((a, b) => a + "  " + b) : string.Empty;

            // Rewritten for each ICC item with the stored totals, not with this item's quantities.
            iccHeader.Text = context.Resources.GetString(Resource.String.icccount) + string.Format("{0}/{1}", actualICCCount, plannedICCCount);

            iccHeader.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);

            TableRow tr = new TableRow(context);
            TableRow trBarCode = new TableRow(context);
            TableRow itemSprt = new TableRow(context);
            TextView textNum = new TextView(context);
            TextView textContent = new TextView(context);
            TextView matDesc = new TextView(context);
            TextView barCode = new TextView(context);


            //Seperator/line
            View sprtLine = new View(context);
            sprtLine.SetBackgroundColor(CommonBase.ColorCodes.FinaliseTabBackGround);

            sprtLine.LayoutParameters = sprtParms;
            textNum.LayoutParameters = IfrsParms;
            textNum.SetAllCaps(true);
            textContent.LayoutParameters = IscnParms;
            // The description is ellipsized to one line, so tapping it opens
            // ShowMaterialDescrition with the full text.
            textContent.Clickable = true;
            textContent.Click += (sender, e) =>
            {
                ShowMaterialDescrition(convertView, textContent);
            };

            matDesc.LayoutParameters = IthrParms;
            barCode.LayoutParameters = barCdParms;
            textNum.Text = matNum;
            // Shows this material's own totals; for example, entries with planned quantities 5 and
            // 3 and actual quantities 2 and 3 display "5/8".
            matDesc.Text = string.Format("{0}/{1}", Convert.ToString(actualQty), Convert.ToString(plannedQty));

            matDesc.Gravity = GravityFlags.Center;
            textContent.Gravity = GravityFlags.Center;
            textContent.Text = matDescription;
            textContent.SetMinWidth(300);
            textNum.SetSingleLine(true);
            // Same one-line, end-ellipsized treatment as the NICC description.
            textContent.SetHorizontallyScrolling(true);
            textContent.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
            textContent.SetSingleLine();
            textContent.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
            matDesc.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
            textNum.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
            matDesc.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
            textNum.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);        
            textContent.SetTextColor(Android.Graphics.Color.Black);
            matDesc.SetTextColor(Android.Graphics.Color.Black);
            textNum.SetTextColor(Android.Graphics.Color.Black);
            barCode.SetTextColor(Android.Graphics.Color.Black);


            // Barcodes are joined with two spaces between them, so ["A1","B2"] becomes "A1  B2";
            // an empty list gives an empty string, because Aggregate would throw on it.
            barCode.Text = barCodeJoined;
            barCode.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
            barCode.SetTextSize(Android.Util.ComplexUnitType.Sp, 12);
            tr.AddView(textNum);
            tr.AddView(textContent);
            tr.AddView(matDesc);

            trBarCode.AddView(barCode);
            itemSprt.AddView(sprtLine);
            // Each ICC material adds two rows: the main row, then its barcode line underneath.
            iccdspTab.AddView(tr);
            iccdspTab.AddView(trBarCode);
        }
        #endregion

        #region ShowMaterialDescrition
        /// <summary>
        /// Static helper used by ICC rows; the NICC click handler repeats the same steps inline.
        /// </summary>
        private static void ShowMaterialDescrition(View convertView, TextView textContent)
        {
            int lineCount = textContent.LineCount;
            StringBuilder builder = new StringBuilder();
            // The tapped view's full text, followed by two line breaks, becomes the dialog
            // message.
            builder.Append(textContent.Text);
            builder.AppendLine();
            builder.AppendLine();
            string alertText = builder.ToString();

            var alert = new AlertDialog.Builder(convertView.Context);
            // The title is parsed as HTML so that it is shown in bold.
            alert.SetTitle(Android.Text.Html.FromHtml("<b>Description</b>"));
            alert.SetMessage(alertText);
            alert.Create();
            alert.Show();
        }
        #endregion
    }
}
