/*
 * Drives the two-group expandable list of a single delivery screen: group 0 lists ICC materials
 * with their scanned barcodes, and group 1 lists NICC and HG materials (material types "n" and
 * "h") with editable quantities and confirmation switches. Every row is built from one shared list
 * of SingleDeliveryModel entries, filtered by the isReturn tab flag. GetChildrenCount must run
 * before GetChild and GetChildView, because it fills the lstICC and lstNICC material lists they
 * index. Quantity edits, confirmations and batch dialogs go to the hosting
 * SingleDeliveryProcessing activity. The adapter itself keeps the header totals, edit mode,
 * barcode selection and batch-managed material set, and most changes end with NotifyDataSetChanged
 * so headers and rows are drawn again from the updated data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using static Android.Widget.TextView;
using Android;
using System.Threading.Tasks;
using Android.Views.InputMethods;
using Android.Views;
using Android.Graphics.Drawables;
using static Draravo.LiMA_NG.Common.CommonBase;
using static Android.Views.View;
using Android.Icu.Text;
using Draravo.LiMA_NG.Business;
using System.Globalization;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// One instance serves both the delivery and the return tab; UpdateSingleDeliveryListAdapter
    /// swaps its data while the selection, batch and cache fields below keep their values.
    /// </summary>
    public class SingleDeliveryListAdapter : BaseExpandableListAdapter
    {
        #region Fields and Enums
        /// <summary>
        /// Material number of the highlighted ICC row. It is set by the first ICC row drawn or by
        /// ICC_View_Click, and emptied when a click finds no material number on the row.
        /// </summary>
        public string selectedICCmaterial;
        /// <summary>
        /// Distinct ICC material numbers in display order. They are cached between calls of
        /// GetChildrenCount and rebuilt only when kvpIccDirMapping shows that the tab or the number
        /// of ICC materials has changed.
        /// </summary>
        List<string> lstICC = new List<string>();
        /// <summary>
        /// Index, among the parent's current child views, of the last clicked ICC row; its header
        /// is greyed again on the next click. -1 means no row is remembered.
        /// </summary>
        int PrevICCChildPos = -1;
        /// <summary>
        /// Bold font loaded once per adapter from the app assets and applied to quantities, plus
        /// and minus buttons and header texts.
        /// </summary>
        Typeface customFontTypeMed = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
        /// <summary>
        /// Totals shown in the group headers as actual/planned. Of the four, only the NICC actual
        /// total is changed inside the adapter, by setData and DeleteActualItemOnToggleOff.
        /// </summary>
        float iccActTotalCount;
        float iccPlnTotalCount;
        float niccActTotalCount;
        float niccPlnTotalCount;

        /// <summary>
        /// This is to check whether it is delivery subitem or return subitem
        /// </summary>
        int isReturn;

        /// <summary>
        /// Hosting activity. Calls below cast it both to SingleDeliveryProcessing and to
        /// IPopUpDisplayService, so it must be both for those calls to work.
        /// </summary>
        Activity context;

        /// <summary>
        /// Group titles. Position 0 is drawn as the ICC group and position 1 as the NICC group; the
        /// matching totals are appended to the title in GetGroupView.
        /// </summary>
        List<string> listDataHeader;
        /// <summary>
        /// Working rows shared with the activity, which receives this same list in
        /// CreateOrUpdateDeliveryProcessingData. Rows are added, removed and re-flagged in place,
        /// so both sides see every change.
        /// </summary>
        List<SingleDeliveryModel> lstDeliveryProcessingData;
        /// <summary>
        /// Distinct NICC and HG material numbers. This list is assigned only in GetChildrenCount
        /// for group 1 and stays null until that has run.
        /// </summary>
        List<string> lstNICC;

        int count = 0;

        /// <summary>
        /// Parent of the last drawn ICC row, used by ICC_View_Click to find the previously clicked
        /// row by its index.
        /// </summary>
        ViewGroup parentViewGroup;

        //Global flag to check if the group is checked manually 
        bool bHeaderChecked = false;

        /// <summary>
        /// Edit mode for ICC barcodes: it shows selection boxes, expands every barcode list and
        /// shows the activity's delete button. A long press on a barcode turns it on, and only
        /// SetEditableMode changes it otherwise.
        /// </summary>
        bool bEditMode;

        /// <summary>
        /// Last NICC row clicked; its background is reset when a different row is clicked.
        /// </summary>
        LinearLayout previousSelectd;

        /// <summary>
        /// True until the first ICC row is drawn, which is then highlighted as selected. A pending
        /// scanned material from the activity also clears it.
        /// </summary>
        bool isFirstItem = true;

        /// <summary>
        /// Raw sync flag passed in. Any non-null, non-zero value marks a synced delivery, and the
        /// value 1 also forces the ICC list to be rebuilt once.
        /// </summary>
        int? isSapSyncronised;

        /// <summary>
        /// Quantity text from when the user tapped the box. It is restored when an entry is
        /// rejected on the editor action.
        /// </summary>
        string prevActualVal;

        /// <summary>
        /// NICC materials found to be batch-managed while their rows were drawn on the delivery
        /// tab. For these, the header switch opens the batch dialog instead of confirming them
        /// directly.
        /// </summary>
        List<string> batchManagedNICCItems = new List<string>();


        /// <summary>
        /// Barcodes ticked in edit mode. They are kept across redraws so the boxes come back
        /// ticked, and the activity reads them through GetSelectionListICCBarcodes.
        /// </summary>
        List<string> SelectionListICCBarcodes = new List<string>();

        /// <summary>
        /// The key is the isReturn value and the value is the lstICC list built for it. Comparing
        /// both lets GetChildrenCount skip re-sorting while neither the tab nor the ICC material
        /// count has changed.
        /// </summary>
        KeyValuePair<int, List<string>> kvpIccDirMapping = new KeyValuePair<int, List<string>>(0, new List<string>());
        /// <summary>
        /// Delivery passed in, used here only to sort ICC materials by their planned and actual
        /// items. Other methods read the static SingleDeliveryProcessing.deliveryModel instead.
        /// </summary>
        private Draravo.LiMA_NG.Model.Delivery deliveryModel;
        /// <summary>
        /// Set when isSapSyncronised is 1, so the next GetChildrenCount for group 0 rebuilds
        /// lstICC; that rebuild clears it again.
        /// </summary>
        private bool isFromGetSerial;

        /// <summary>
        /// It determines particular type of packaging material
        /// </summary>
        public enum MaterialType
        {
            /// <summary>
            /// Individually Controlled Component
            /// </summary>
            ICC,
            /// <summary>
            /// Non-Individually Controlled Component
            /// </summary>
            NICC,
            /// <summary>
            /// Hardgoods
            /// </summary>
            HG
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the data and totals. Nothing is drawn until the list view asks for groups
        /// and children.
        /// </summary>
        public SingleDeliveryListAdapter(Activity context, List<string> listDataHeader, List<SingleDeliveryModel> lstDeliveryProcessingData, float iccActTotalCount, float iccPlnTotalCount, float niccActTotalCount, float niccPlnTotalCount, int isReturn, Draravo.LiMA_NG.Model.Delivery deliveryModel, int? isSapSyncronised = null)
        {
            this.context = context;
            this.listDataHeader = listDataHeader;
            this.lstDeliveryProcessingData = lstDeliveryProcessingData;
            this.iccActTotalCount = iccActTotalCount;
            this.iccPlnTotalCount = iccPlnTotalCount;
            this.niccActTotalCount = niccActTotalCount;
            this.niccPlnTotalCount = niccPlnTotalCount;
            this.isReturn = isReturn;
            this.isSapSyncronised = isSapSyncronised;
            this.deliveryModel = deliveryModel;
            // For example, isSapSyncronised 1 gives true, while 2 or null gives false, even though
            // IsSapSyncronisedDelivery is true for 2.
            isFromGetSerial = isSapSyncronised == 1 ? true: false;
        }
        /// <summary>
        /// Makes the same assignments as the constructor, but on a live adapter: lstICC,
        /// kvpIccDirMapping, the barcode selection, the batch-managed set and edit mode keep their
        /// values. This method does not call NotifyDataSetChanged.
        /// </summary>
        public void UpdateSingleDeliveryListAdapter(Activity context, List<string> listDataHeader, List<SingleDeliveryModel> lstDeliveryProcessingData, float iccActTotalCount, float iccPlnTotalCount, float niccActTotalCount, float niccPlnTotalCount, int isReturn, Draravo.LiMA_NG.Model.Delivery deliveryModel, int? isSapSyncronised = null)
        {
            this.context = context;
            this.listDataHeader = listDataHeader;
            this.lstDeliveryProcessingData = lstDeliveryProcessingData;
            this.iccActTotalCount = iccActTotalCount;
            this.iccPlnTotalCount = iccPlnTotalCount;
            this.niccActTotalCount = niccActTotalCount;
            this.niccPlnTotalCount = niccPlnTotalCount;
            this.isReturn = isReturn;
            this.isSapSyncronised = isSapSyncronised;
            this.deliveryModel = deliveryModel;
            isFromGetSerial = isSapSyncronised == 1 ? true : false;
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Gets a value indicating whether this instance is sap syncronised delivery.
        /// </summary>
        /// <value><c>true</c> if this instance is sap syncronised delivery; otherwise, <c>false</c>.</value>
        public bool IsSapSyncronisedDelivery
        {
            get
            {
                // Any non-null, non-zero value counts, so 2 gives true here while isFromGetSerial
                // stays false for it.
                if (isSapSyncronised != null && isSapSyncronised != 0)
                {
                    return true;
                }
                return false;
            }
        }

        public override int GroupCount
        {
            get
            {
                // Only positions 0 and 1 have row logic in GetChildView. Any further header is
                // drawn as a group with one child and no row content.
                return listDataHeader.Count;
            }
        }

        public override bool HasStableIds
        {
            get
            {
                // Ids are plain positions, so they change whenever rows are rebuilt in a new
                // order.
                return false;
            }
        }
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            string child = string.Empty;

            try
            {
                // GetChildrenCount for the same group must have filled the list first. An index
                // outside the list is logged, and an empty string is returned.
                if (groupPosition == 0)
                {
                    child = lstICC[childPosition];
                }

                if (groupPosition == 1)
                {
                    child = lstNICC[childPosition];
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger("GetChild").Error(ex, "Exception");
            }
            return child;
        }
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            int countChildren = 0;
            try
            {
                if (groupPosition == 0)
                {
                    // Counts the distinct ICC materials of the current tab to compare with the
                    // cached list. For example, a newly scanned material raises 3 to 4, which
                    // forces a rebuild.
                    int iccCount= lstDeliveryProcessingData.Where(x => x.material_type == "i" && x.is_return == isReturn).
                            GroupBy(g => g.material_number).Count();
                    // A rebuild happens on a pending sync refresh, on a changed material count or
                    // on a tab switch. If none of these applies, the existing order is kept even
                    // when quantities changed.
                    if (isFromGetSerial || (iccCount != kvpIccDirMapping.Value.Count() || kvpIccDirMapping.Key != isReturn))
                    {


                        // Materials without a planned item come first (SortByPlannedItem 0 sorts
                        // before 1). Next come over-delivered materials, with the largest excess
                        // first, and then the rest by delivery item number. GroupBy keeps each
                        // material at the position of its first row.
                        lstICC = lstDeliveryProcessingData.Where(x => x.material_type == "i" && x.is_return == isReturn).
                            OrderBy(x => SortByPlannedItem(x.material_number)).
                            ThenBy(x => SortByQty(x.material_number)).
                            ThenBy(x => x.delivery_item_number).
                            GroupBy(g => g.material_number).
                            Select(s => s.Key).ToList();
                        // Remembers the tab and list for the next comparison, and clears the
                        // one-time sync refresh.
                        kvpIccDirMapping = new KeyValuePair<int, List<string>>(isReturn, lstICC);
                        isFromGetSerial = false;
                    }
                    countChildren = lstICC.Count();
                }
                if (groupPosition == 1)
                {
                    // Rebuilt on every call, unlike lstICC. The order follows the first appearance
                    // of each material in the shared list.
                    lstNICC = lstDeliveryProcessingData.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == isReturn).ToList().
                        GroupBy(g => g.material_number).Select(s => s.Key).ToList();
                    countChildren = lstNICC.Count();
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger("GetChildrenCount").Error(ex, "Exception");
            }
            // An empty group still reports one child so GetChildView can draw a no-data row, which
            // it recognises by the empty material list.
            return countChildren == 0 ? 1 : countChildren;
        }

        protected virtual void ChangeControlState()
        {
            try
            {
                // Called on every child draw, so the delete button follows bEditMode after each
                // refresh.
                if (bEditMode)
                {
                    ((SingleDeliveryProcessing)context).SetDeleteBtnVisibility(ViewStates.Visible);
                }
                else
                {
                    ((SingleDeliveryProcessing)context).SetDeleteBtnVisibility(ViewStates.Gone);
                }
            }
            catch (System.Exception ex) { NGLog.Logger("ChangeControlState").Error(ex, "Exception"); }
        }


        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            string material_number;
            try
            {
                material_number = string.Empty;
                ChangeControlState();
                if (groupPosition == 0)
                {
                    // A new view is inflated on each call and convertView is never reused here, so
                    // the handlers attached below do not pile up on recycled rows.
                    convertView = View.Inflate(context, Resource.Layout.activity_singledeliveryIccLvItems, null);
                    TextView tvMaterialNum = convertView.FindViewById<TextView>(Resource.Id.tvMaterialNum);
                    TextView tvMaterialDesc = convertView.FindViewById<TextView>(Resource.Id.tvMaterialDesc);
                    TextView placeholder = convertView.FindViewById<TextView>(Resource.Id.tvPlaceholder);
                    TextView tvQuantity = convertView.FindViewById<TextView>(Resource.Id.tvQuantity);
                    TextView tvUOM = convertView.FindViewById<TextView>(Resource.Id.tvUOM);
                    ImageButton ibtnExpandCollapse = convertView.FindViewById<ImageButton>(Resource.Id.btnExpandCollapse);
                    LinearLayout llChildDetails = convertView.FindViewById<LinearLayout>(Resource.Id.llChildDetails);
                    LinearLayout llFirstChildHeader = convertView.FindViewById<LinearLayout>(Resource.Id.llChildItemHeader);

                    placeholder.Visibility = ViewStates.Invisible;

                    // No ICC materials: the single placeholder child shows the no-data text across
                    // a wider cell and blanks the other fields.
                    if (lstICC.Count == 0)
                    {
                        tvMaterialNum.SetText(Resource.String.str_gs_No_data_available, BufferType.Normal);
                        LinearLayout.LayoutParams LparamsMaterialNum = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 15f);
                        LparamsMaterialNum.SetMargins(5, 0, 0, 0);
                        tvMaterialNum.LayoutParameters = LparamsMaterialNum;
                        tvMaterialDesc.Text = string.Empty;
                        tvQuantity.Text = string.Empty;
                        tvUOM.Text = string.Empty;
                    }
                    else
                    {
                        // Kept for ICC_View_Click, which finds the previous row by index within
                        // this parent.
                        parentViewGroup = parent;
                        convertView.Click += ICC_View_Click;
                        material_number = (string)GetChild(groupPosition, childPosition);
                        tvMaterialNum.SetTextColor(Android.Graphics.Color.Black);
                        // Sorted newest first, so the FirstOrDefault reads below take number,
                        // description and unit from the latest entry of the material.
                        var items = lstDeliveryProcessingData.Where(s => s.material_number == material_number && s.material_type == "i" && s.is_return == isReturn)
                        .OrderByDescending(s => s.time_stamp).ToList<SingleDeliveryModel>();
                        tvMaterialNum.Text = items.Select(s => s.material_number).FirstOrDefault();

                        // Colouring applies only to synced deliveries. "UNKNOWN" is red. Otherwise
                        // the number is black when the newest entry has a non-zero planned
                        // quantity and the summed actual does not exceed the summed planned, or
                        // when it is palletized. For example, planned 4 with actual 5 is red
                        // unless palletized.
                        if (IsSapSyncronisedDelivery)
                        {
                            if (tvMaterialNum.Text.Equals("UNKNOWN"))
                            {
                                tvMaterialNum.SetTextColor(Android.Graphics.Color.Red);
                            }
                            else
                            {
                                if ((items.FirstOrDefault().quantityPlanned != 0
                                    && !(items.Sum(x => Convert.ToSingle(x.quantityActual)) > items.Sum(x => Convert.ToSingle(x.quantityPlanned))))
                                    || items.First().is_palletized == 1)
                                {
                                    tvMaterialNum.SetTextColor(Android.Graphics.Color.Black);
                                }
                                else
                                {
                                    tvMaterialNum.SetTextColor(Android.Graphics.Color.Red);
                                }
                            }
                        }


                        tvMaterialDesc.Text = items.Select(s => s.material_description).FirstOrDefault();
                        // Both sums are parsed with the invariant culture. For example, actual
                        // entries "2" and "1" against a planned "5" display "3/5".
                        var totalpqty = items.Sum(s => Convert.ToSingle(s.quantityPlanned, CultureInfo.InvariantCulture));
                        var totalAqty = items.Sum(s => Convert.ToSingle(s.quantityActual, CultureInfo.InvariantCulture));
                        var uom = items.Select(s => s.uom).FirstOrDefault();
                        tvQuantity.Text = $"{totalAqty.ToString()}/{totalpqty.ToString()}";
                        // The unit code BUN is displayed as CYL; every other unit is shown as
                        // stored.
                        if (uom == "BUN")
                        {
                            tvUOM.Text = "CYL";
                        }
                        else
                        {
                            tvUOM.Text = uom;
                        }

                        //To display larger font  
                        tvQuantity.SetTextSize(Android.Util.ComplexUnitType.Dip, 13);
                        tvQuantity.Typeface = customFontTypeMed;
                        // A pending scanned material from the activity ends the first-row default,
                        // even when it belongs to another row.
                        if (!string.IsNullOrEmpty(SingleDeliveryProcessing.lastAddedBarcodeMaterialNumber))
                        {
                            isFirstItem = false;
                        }

                        // The row of the material just scanned is selected as if it were clicked.
                        // The static value is then emptied so that only one row takes it.
                        if (!string.IsNullOrEmpty(SingleDeliveryProcessing.lastAddedBarcodeMaterialNumber) && SingleDeliveryProcessing.lastAddedBarcodeMaterialNumber.Equals(material_number))
                        {
                            ICC_View_Click(convertView, null);
                            SingleDeliveryProcessing.lastAddedBarcodeMaterialNumber = string.Empty;
                        }
                        else if (isFirstItem)
                        {
                            selectedICCmaterial = string.Empty;
                            convertView.SetBackgroundColor(ColorCodes.BackgroundSelected);
                            PrevICCChildPos = 1;
                            if (string.IsNullOrEmpty(selectedICCmaterial) && lstICC.Count > 0)
                            {
                                selectedICCmaterial = (string)GetChild(groupPosition, childPosition);
                            }
                        }
                        else
                        {
                            llFirstChildHeader.SetBackgroundColor(ColorCodes.Grey);
                        }

                        // From here on, later rows and later redraws get the grey header unless a
                        // scan or a click selects them.
                        isFirstItem = false;

                        // In edit mode every ICC row opens with its barcodes expanded so each one
                        // can be ticked.
                        if (bEditMode)
                        {
                            ibtnExpandCollapse.SetImageResource(Resource.Drawable.icClToggle);
                            LoadICCBarcodes(ibtnExpandCollapse, llChildDetails, items);
                        }

                        // The toggle shows or hides the barcode sub-rows. LoadICCBarcodes rebuilds
                        // them from the items captured when the row was drawn, not from a fresh
                        // query.
                        ibtnExpandCollapse.Click += (a, b) =>
                        {
                            if (llChildDetails.Visibility == ViewStates.Gone)
                            {
                                ibtnExpandCollapse.SetImageResource(Resource.Drawable.icClToggle);
                                LoadICCBarcodes(ibtnExpandCollapse, llChildDetails, items);

                            }
                            else
                            {
                                ibtnExpandCollapse.SetImageResource(Resource.Drawable.icOpenToggle);
                                llChildDetails.Visibility = ViewStates.Gone;
                            }
                        };

                        //click event for description field
                        tvMaterialDesc.Click += (a, b) =>
                        {
                            // The popup opens only when the last visible line is cut off with an
                            // ellipsis; tapping a description that fits does nothing.
                            int lastIndex = tvMaterialDesc.LineCount;
                            if (tvMaterialDesc.Layout.GetEllipsisCount(lastIndex - 1) > 0)
                            {
                                var sb = new StringBuilder();
                                sb.Append(tvMaterialDesc.Text);
                                var result = sb.ToString();
                                dissmissDialogOnOk(result);
                            }
                        };
                    }
                }


                if (groupPosition == 1)
                {
                    // Local to this row. The switch and the plus and minus handlers of the same
                    // row share it, so a confirmed row ignores quantity buttons.
                    bool bConfirmed = false;
                    string material_type = string.Empty;
                    convertView = View.Inflate(context, Resource.Layout.activity_singledeliveryNIccLvItems, null);
                    TextView tvMaterialNum = convertView.FindViewById<TextView>(Resource.Id.tvMaterialNum);
                    TextView tvMaterialDesc = convertView.FindViewById<TextView>(Resource.Id.tvMaterialDesc);
                    Button btnAddQty = convertView.FindViewById<Button>(Resource.Id.btnAddQty);
                    Button btnMinQty = convertView.FindViewById<Button>(Resource.Id.btnMinQty);
                    EditText etActualQty = convertView.FindViewById<EditText>(Resource.Id.etActualQty);
                    TextView tvPlannedQty = convertView.FindViewById<TextView>(Resource.Id.tvPlannedQty);
                    TextView tvUOM = convertView.FindViewById<TextView>(Resource.Id.tvUOM);
                    ImageButton ibtnBatchItem = convertView.FindViewById<ImageButton>(Resource.Id.ibtnBatchItem);
                    TextView placeholder = (TextView)convertView.FindViewById(Resource.Id.tvPlaceholder);
                    Android.Widget.Switch swConfirmation = convertView.FindViewById<Android.Widget.Switch>(Resource.Id.swConfirmation);
                    Android.Widget.Switch swNIccScndHdrConfirmation = convertView.FindViewById<Android.Widget.Switch>(Resource.Id.swScndHdrConfirmation);
                    btnAddQty.Typeface = customFontTypeMed;
                    btnMinQty.Typeface = customFontTypeMed;

                    placeholder.Visibility = ViewStates.Invisible;

                    ibtnBatchItem.Visibility = ViewStates.Invisible;

                    // No NICC materials: every control is hidden and only the no-data text is
                    // shown, in a larger size.
                    if (lstNICC.Count == 0)
                    {
                        tvMaterialDesc.Visibility = ViewStates.Invisible;
                        (tvMaterialNum.Parent as LinearLayout).LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                        tvMaterialNum.SetText(Resource.String.str_no_data_available, BufferType.Normal);
                        LinearLayout.LayoutParams LparamsMaterialNum = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 15f);
                        tvMaterialNum.SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
                        LparamsMaterialNum.SetMargins(5, 25, 0, 0);
                        tvMaterialNum.LayoutParameters = LparamsMaterialNum;
                        btnAddQty.Visibility = ViewStates.Invisible;
                        btnMinQty.Visibility = ViewStates.Invisible;
                        etActualQty.Visibility = ViewStates.Invisible;
                        tvPlannedQty.Text = string.Empty;
                        tvUOM.Text = string.Empty;
                        swConfirmation.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        count++;
                        material_number = (string)GetChild(groupPosition, childPosition);


                        // This is a deferred query on the shared list, so each Select and Sum
                        // below re-reads the rows as they are at that moment.
                        var item = lstDeliveryProcessingData.Where(s => s.material_number == material_number && ((s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn));
                        material_type = item.Select(s => s.material_type).FirstOrDefault();
                        tvMaterialNum.Text = item.Select(s => s.material_number).FirstOrDefault();
                        tvMaterialDesc.Text = item.Select(s => s.material_description).FirstOrDefault();

                        // The planned quantity is summed over all rows of the material. For
                        // example, two rows planned "4" and "2" show 6.
                        var totalPlannedQty = item.Sum(s => Convert.ToSingle(s.quantityPlanned, CultureInfo.InvariantCulture));
                        tvPlannedQty.Text = totalPlannedQty.ToString();

                        // Only confirmed rows add to confirmedQty, while isconfirmed is read from
                        // the first row alone.
                        var confirmedQty = item.Where(x => x.isConfirmed).Sum(s => Convert.ToSingle(s.quantityActual, CultureInfo.InvariantCulture));
                        var isconfirmed = item.Select(s => s.isConfirmed).FirstOrDefault();
                        // The quantity the user already entered and has not confirmed yet, if any.
                        var enteredQty = item.Where(s => s.actualitemId == 0 && !s.isConfirmed).Select(s => s.quantityActual).FirstOrDefault();
                        // An unconfirmed item with no confirmed quantity starts with the planned
                        // quantity, on delivery or with the Impress backend, and that value is
                        // saved at once. For example, planned 6 pre-fills 6. A quantity the user
                        // entered is kept when the row is drawn again.
                        if ((isReturn == 0 || ConfigurationManager.Instance.ConfiguredBackendType.IsImpress) &&
                            confirmedQty == 0 && !isconfirmed)
                        {
                            etActualQty.Text = enteredQty ?? tvPlannedQty.Text;
                            CreateOrUpdateDeliveryProcessingData(tvMaterialNum.Text, tvMaterialDesc.Text, etActualQty.Text, isReturn, material_type);
                        }
                        //changes for non palletizied unit items for inb
                        else if (SingleDeliveryProcessing.deliveryModel.DeliveryItemPlanned.Where(s => s.material_number == material_number && s.is_return == isReturn).Select(s => s.is_manually_entered).FirstOrDefault() == 1 && !isconfirmed)
                        {
                            // Reached when the material is marked as manually entered in the
                            // planned items and is still unconfirmed, even on the return tab or
                            // with a confirmed quantity. The entered or planned value is shown and
                            // saved, as in the branch above.
                            etActualQty.Text = enteredQty ?? tvPlannedQty.Text;
                            CreateOrUpdateDeliveryProcessingData(tvMaterialNum.Text, tvMaterialDesc.Text, etActualQty.Text, isReturn, material_type);
                        }
                        else
                        {
                            // Otherwise the quantity the user entered and has not confirmed
                            // yet is shown, else the quantities of confirmed entries.
                            etActualQty.Text = enteredQty ?? confirmedQty.ToString();
                        }
                        tvUOM.Text = item.Select(s => s.uom).FirstOrDefault();
                        // A row click only moves the selection highlight; quantities are not
                        // touched.
                        convertView.Click += ConvertView_Click;

                        // A row with a recorded batch entry on the delivery tab shows the batch
                        // button, is flagged confirmed in memory, and ends the loop. Otherwise,
                        // batch-managed materials are added to batchManagedNICCItems once each.
                        foreach (var itm in item)
                        {
                            if (((SingleDeliveryProcessing)context).CheckForBatchEntry(itm.material_number.Trim().ToUpperInvariant()) && isReturn == 0)
                            {
                                ibtnBatchItem.Visibility = ViewStates.Visible;
                                itm.isConfirmed = true;
                                break;

                            }
                            else
                            {
                                ibtnBatchItem.Visibility = ViewStates.Invisible;
                                //This code is master data driven for showing batch information button only for the 
                                //configured NICC materials

                                if (((SingleDeliveryProcessing)context).CheckIfMaterialIsBatchManaged(itm.material_number) && isReturn == 0 && !batchManagedNICCItems.Contains(itm.material_number))
                                {
                                    batchManagedNICCItems.Add(itm.material_number);
                                }
                            }
                        }

                        // isconfirmed was read before the loop above, so a row flagged there does
                        // not change the switch state set here on this draw.
                        if (isconfirmed)
                        {
                            bConfirmed = true;
                            etActualQty.Enabled = false;
                            swConfirmation.Checked = true;
                        }
                        else
                        {
                            bConfirmed = false;
                            etActualQty.Enabled = true;
                            swConfirmation.Checked = false;
                        }
                        material_type = item.Select(s => s.material_type).FirstOrDefault();
                    }

                    // A tap fires both Click and CheckedChange. Click only mirrors bConfirmed and
                    // the edit lock, while CheckedChange does the saving.
                    swConfirmation.Click += (a, b) =>
                    {
                        if (swConfirmation.Checked)
                        {
                            bConfirmed = true;
                            etActualQty.Enabled = false;

                        }
                        else
                        {
                            bConfirmed = false;
                            etActualQty.Enabled = true;
                        }
                    };

                    // Uses the material_number captured for this row when it was drawn.
                    ibtnBatchItem.Click += (a, b) =>
                    {
                        ShowBatchInformationForNICC(material_number);
                    };


                    // Attached after the switch's initial Checked value is set above, so drawing
                    // the row does not fire it. Turning the switch on saves the current text, may
                    // open the batch dialog and then confirms. Turning it off clears batch data,
                    // unconfirms, deletes the saved actual item and refreshes the list.
                    swConfirmation.CheckedChange += (a, b) =>
                    {
                        //If it is an ImpressConfiguration, when confirm entry is turned on, then create new actual items for remaining qty from planned.
                        if (ConfigurationController.ConfiguredBackendType.IsImpress && swConfirmation.Checked)
                        {
                            updateActalItemsForImpress(tvMaterialNum.Text, isReturn);
                        }

                        //Update Qty
                        UpdateActualQuantity(etActualQty, tvMaterialDesc.Text, tvMaterialNum.Text, material_type, isReturn);

                        //Update Head header Qty
                        if (swConfirmation.Checked == true)
                        {
                            // The batch dialog is considered only when the DeliverCylinder section
                            // has AskForBatchNbr set to "Yes", and only on the delivery tab. The
                            // result is passed on to setData.
                            bool AskForBatchNbr = new ConfigurationController().checkByKeyInSection("DeliverCylinder", "AskForBatchNbr", "Yes");
                            bool bManagedBatch = false;
                            // Check if the configuration for Asking batch number manually is registered, only then 
                            //We need to manage the batch information

                            if (AskForBatchNbr && isReturn == 0)
                            {
                                bManagedBatch = ValidateBatchManagementForNICC(tvMaterialNum.Text, SingleDeliveryInfo.Instance.DeliveryNumber, tvMaterialDesc.Text, etActualQty.Text, tvUOM.Text);
                            }

                            // Records the actual item, marks every row of the material confirmed
                            // and moves the NICC header total by the difference.
                            bConfirmed = UpdateLoadOnSucess(material_type, tvMaterialNum, tvMaterialDesc, etActualQty, bManagedBatch);
                            etActualQty.Enabled = false;
                        }
                        else
                        {
                            bConfirmed = false;
                            etActualQty.Enabled = true;

                            // Batch data is cleared and the batch button hidden only on the
                            // delivery tab, matching where the batch dialog can open.
                            if (isReturn == 0)
                            {
                                ClearBatchInformation(tvMaterialNum.Text, SingleDeliveryInfo.Instance.DeliveryNumber);
                                ibtnBatchItem.Visibility = ViewStates.Invisible;

                            }
                            // ConfirmItem is not awaited, so DeleteActualItemOnToggleOff and the
                            // refresh start while the unconfirm call may still be running.
                            ConfirmItem(bConfirmed, tvMaterialNum.Text, material_type);
                            DeleteActualItemOnToggleOff(tvMaterialNum.Text);
                            this.NotifyDataSetChanged();
                        }
                    };

                    //click event for description field
                    tvMaterialDesc.Click += (a, b) =>
                    {
                        // Same ellipsis check as for ICC rows. This popup adds two blank lines and
                        // the unit after the description.
                        int lastIndex = tvMaterialDesc.LineCount;
                        if (tvMaterialDesc.Layout.GetEllipsisCount(lastIndex - 1) > 0)
                        {
                            var sb = new StringBuilder();
                            sb.Append(tvMaterialDesc.Text);
                            sb.AppendLine();
                            sb.AppendLine();
                            sb.AppendLine(string.Format("{0} : {1}", "UOM", tvUOM.Text));
                            var result = sb.ToString();
                            dissmissDialogOnOk(result);
                        }
                    };

                    //Qty+
                    btnAddQty.Click += (a, b) =>
                    {
                        // Ignored while the row is confirmed or the box is empty. For example, "4"
                        // becomes "5" and is saved at once through the activity.
                        if (bConfirmed == false && etActualQty.Text != string.Empty)
                        {
                            etActualQty.Text = (Convert.ToSingle(etActualQty.Text, CultureInfo.InvariantCulture) + 1).ToString();

                            // The quantity limit is 99999; the text is compared as a decimal
                            // value, so a value such as "3.5" is accepted.
                            if (Convert.ToSingle(etActualQty.Text, CultureInfo.InvariantCulture) > 99999)
                            {
                                ((IPopUpDisplayService)context).ShowPopupOk(context.GetString(Resource.String.Qty_value_not_allowed), null);
                                etActualQty.Text = (Convert.ToSingle(etActualQty.Text) - 1).ToString();
                            }
                            else
                            {
                                CreateOrUpdateDeliveryProcessingData(tvMaterialNum.Text, tvMaterialDesc.Text, etActualQty.Text, isReturn, material_type);
                            }
                        }
                    };

                    //Qty-
                    btnMinQty.Click += (a, b) =>
                    {
                        // Decreases only when the value is at least 1, so it never goes below 0.
                        // For example, "0.5" stays unchanged.
                        if (bConfirmed == false && etActualQty.Text != string.Empty)
                        {
                            float qty = Convert.ToSingle(etActualQty.Text, CultureInfo.InvariantCulture);
                            if (qty >= 1)
                            {
                                etActualQty.Text = (qty - 1).ToString();
                                CreateOrUpdateDeliveryProcessingData(tvMaterialNum.Text, tvMaterialDesc.Text, etActualQty.Text, isReturn, material_type);
                            }
                        }
                    };

                    //When user click on Actual Qty text-box on hardware keyboard
                    etActualQty.Click += (a, b) =>
                    {
                        // The keyboard mode depends on the material type looked up by the trimmed
                        // material number.
                        var materialType = ((SingleDeliveryProcessing)context).GetMaterialType(tvMaterialNum.Text.Trim());
                        etActualQty.FocusableInTouchMode = true;
                        etActualQty.RequestFocusFromTouch();
                        LNGUIManager.Instance.ShowSoftKeyboard(etActualQty, true, (materialType.Id == 1) ? false : true, false);
                        // A "0" is cleared so typing replaces it. The caret goes to the end, and
                        // the text before editing is kept for the rejection path below.
                        if (etActualQty.Text == "0")
                        {
                            etActualQty.Text = string.Empty;
                        }
                        int iPosition = etActualQty.Text.Length;
                        etActualQty.SetSelection(iPosition);
                        prevActualVal = etActualQty.Text;
                    };

                    //When user click "enter" on software keyboard, to update actual qty
                    etActualQty.EditorAction += (a, b) =>
                    {
                        InputMethodManager InputMethod = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                        // The keyboard is hidden before validation, so the popup for a rejected
                        // value is not covered by it.
                        InputMethod.HideSoftInputFromWindow(etActualQty.WindowToken, 0);

                        // An empty entry is taken as 0; a text that is not a number is reverted
                        // like a value over the limit.
                        if (string.IsNullOrEmpty(etActualQty.Text))
                        {
                            etActualQty.Text = "0";
                        }
                        if (!float.TryParse(etActualQty.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out float enteredQty) || enteredQty > 99999)
                        {
                            ((IPopUpDisplayService)context).ShowPopupOk(context.GetString(Resource.String.Qty_value_not_allowed), null);
                            etActualQty.Text = prevActualVal;
                        }
                        else
                        {
                            // A typed value is saved only here, when the editor action fires. Text
                            // left in the box without pressing enter is not saved by this handler.
                            CreateOrUpdateDeliveryProcessingData(tvMaterialNum.Text, tvMaterialDesc.Text, etActualQty.Text, isReturn, material_type);
                        }
                    };
                    // Each time a NICC row is built, focus is dropped from whichever view of the
                    // activity holds it.
                    var curview = context.CurrentFocus;
                    curview?.ClearFocus();
                }
                convertView.Invalidate();
            }
            catch (System.Exception ex)
            {
                // On an exception, the view returned may be partly filled or may still be the
                // convertView passed in.
                NGLog.Logger("GetChildView").Error(ex, "Exception");
            }

            return convertView;
        }

        /// <summary>
        /// Rebuilds the barcode sub-rows of one ICC row: one horizontal row per entry with a
        /// barcode, holding a selection box, the barcode text, a batch info button and a delete
        /// icon.
        /// </summary>
        private void LoadICCBarcodes(ImageButton ibtnExpandCollapse, LinearLayout layout, List<SingleDeliveryModel> items)
        {
            // Old sub-rows are removed first so that repeated expands do not duplicate barcodes.
            layout.RemoveAllViewsInLayout();


            layout.Visibility = ViewStates.Visible;

            //This is very important to make the buttons in Child elements 
            layout.DescendantFocusability = DescendantFocusability.BeforeDescendants;

            // For each sub-row, the checkbox, barcode and delete icon ids start at 1000, 2000 and
            // 3000 and go up by one, and the sub-row's own id is its index.
            int sNo = 0;
            int cbSelectionID = 1000;
            int tvBarcodeID = 2000;
            int ibtnEditBarcodeID = 3000;
            int textViewUnknownBarcodeId = 5000;
            int tvUnknownBarcodeId = 6000;

            foreach (var item in items)
            {
                // Entries without a barcode produce no sub-row and do not advance the counters.
                if (!string.IsNullOrEmpty(item.barcode))
                {
                    LinearLayout childlayout = new LinearLayout(context);
                    LinearLayout.LayoutParams childParams = new LinearLayout.LayoutParams
                        (LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    childlayout.LayoutParameters = childParams;
                    childlayout.Orientation = Orientation.Horizontal;
                    // The weights 0.7 + 4.6 + 1 + 0.7 add up to 7, matching WeightSum, so the four
                    // views share the full row width.
                    childlayout.WeightSum = 7f;
                    childlayout.SetPadding(10, 15, 0, 15);
                    childlayout.Id = sNo;

                    LinearLayout.LayoutParams Lparmas1 = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 4.6f);

                    LinearLayout.LayoutParams Lparmas2 = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 0.7f);

                    LinearLayout.LayoutParams Lparmas3 = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1f);

                    LinearLayout.LayoutParams Lparmas4 = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 0.7f);
                    Lparmas4.SetMargins(0, 5, 50, 0);


                    TextView tvBarcode = null;
                    TextView textViewUnknownBarcode = null;
                    // AddTextView may add a hidden text view to childlayout before any other
                    // child, so it then comes ahead of the checkbox.
                    AddTextView(ref tvBarcode, tvBarcodeID, ref textViewUnknownBarcode, ref tvUnknownBarcodeId, Lparmas1, ref childlayout, item);

                    CheckBox cbSelection = new CheckBox(context);
                    cbSelection.SetButtonDrawable(Resource.Drawable.icClSelection);
                    cbSelection.LayoutParameters = Lparmas2;
                    cbSelection.SetPadding(10, 0, 0, 10);
                    cbSelection.Id = cbSelectionID;



                    ImageButton ibtnEditBarcode = new ImageButton(context);

                    ibtnEditBarcode.Background = null;
                    ibtnEditBarcode.SetImageResource(Resource.Drawable.icClinfo);
                    ibtnEditBarcode.LayoutParameters = Lparmas3;
                    ibtnEditBarcode.SetPadding(3, 0, 0, 10);
                    ibtnEditBarcode.Id = textViewUnknownBarcodeId;
                    // The info button shows only on the delivery tab, and only when a batch number
                    // or vendor batch is recorded for that barcode.
                    bool batchInfoRequired = !String.IsNullOrWhiteSpace(item.batch_Number) || !String.IsNullOrWhiteSpace(item.vendor_Batch);
                    ibtnEditBarcode.Visibility = (batchInfoRequired && isReturn == 0) ? ViewStates.Visible : ViewStates.Invisible;

                    ImageButton ibtnDeleteBarcode = new ImageButton(context);
                    ibtnDeleteBarcode.Background = null;
                    ibtnDeleteBarcode.SetImageResource(Resource.Drawable.icClDcregister);
                    ibtnDeleteBarcode.LayoutParameters = Lparmas4;
                    ibtnDeleteBarcode.SetPadding(10, 0, 0, 10);
                    ibtnDeleteBarcode.Id = ibtnEditBarcodeID;

                    // Selection state is restored from SelectionListICCBarcodes on every rebuild,
                    // so ticks survive collapsing and redrawing.
                    cbSelection.Visibility = bEditMode ? ViewStates.Visible : ViewStates.Invisible;
                    if (cbSelection.Visibility == ViewStates.Visible)
                    {
                        cbSelection.Checked = SelectionListICCBarcodes.Contains(item.barcode);
                    }
                    // The delete icon is shown only for barcodes entered manually.
                    ibtnDeleteBarcode.Visibility = item.is_manual == 1 ? ViewStates.Visible : ViewStates.Invisible;

                    childlayout.AddView(cbSelection);
                    childlayout.AddView(tvBarcode);
                    childlayout.AddView(ibtnEditBarcode);
                    childlayout.AddView(ibtnDeleteBarcode);

                    layout.AddView(childlayout);

                    sNo++;
                    cbSelectionID++;
                    tvBarcodeID++;
                    ibtnEditBarcodeID++;

                    ibtnEditBarcode.Click += (a, b) =>
                    {
                        ShowBatchInformationForICC(item);
                    };

                    // A long press switches the whole adapter to edit mode and redraws every row,
                    // so all ICC rows expand with selection boxes.
                    tvBarcode.LongClick += (a, b) =>
                    {
                        bEditMode = true;
                        context.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.icbackCl);
                        NotifyDataSetChanged();
                    };

                    // A tap on the barcode toggles its membership in the selection by list lookup,
                    // under every backend, unlike the checkbox path.
                    tvBarcode.Click += (a, b) =>
                    {
                        if (bEditMode)
                        {
                            if (SelectionListICCBarcodes.Count != 0 && SelectionListICCBarcodes.Contains(tvBarcode.Text))
                            {
                                cbSelection.Visibility = ViewStates.Visible;
                                cbSelection.Checked = false;
                                SelectionListICCBarcodes.Remove(tvBarcode.Text);
                            }
                            else
                            {
                                cbSelection.Visibility = ViewStates.Visible;
                                cbSelection.Checked = true;
                                SelectionListICCBarcodes.Add(tvBarcode.Text);
                            }
                        }
                    };

                    cbSelection.Click += (a, b) =>
                    {
                        ProcessCheckBoxSelection(cbSelection, tvBarcode, textViewUnknownBarcode);
                    };
                }
            }
        }

        /// <summary>
        /// Returns 0 for a material missing from the planned items and 1 otherwise, so ascending
        /// order puts unplanned materials first. Errors are logged and give 0.
        /// </summary>
        private int SortByPlannedItem(string materialNumber)
        {
            try
            {
                return deliveryModel.DeliveryItemPlanned.FirstOrDefault(x => x.material_number == materialNumber) == null ? 0 : 1;
            }
            catch (System.Exception ex)
            {
                NGLog.Logger("SortByPlannedItem").Error(ex, ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Gives the negative excess when both totals are positive and actual exceeds planned, and
        /// 0 in every other case. For example, planned 5 and actual 8 give -3, which sorts ahead of
        /// exactly met or short materials.
        /// </summary>
        private float SortByQty(string materialNumber)
        {
            try
            {
                var actq = deliveryModel.DeliveryItemActual.Where(x => x.material_number == materialNumber).Sum(y => Convert.ToSingle(y.quantity_actual));
                var plnq = deliveryModel.DeliveryItemPlanned.Where(x => x.material_number == materialNumber).Sum(y => Convert.ToSingle(y.quantity));
                if (plnq > 0 && actq > 0 && actq > plnq)
                {
                    return (plnq - actq);
                }
                else
                {
                    return 0;
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger("SortByQty").Error(ex, ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Undoes a NICC confirmation for one material: it lowers the header total, deletes the
        /// saved actual item through the activity, updates the count tracker and drops the
        /// material's rows from both lists.
        /// </summary>
        private async void DeleteActualItemOnToggleOff(string materialNumber)
        {
            var delivery_ID = SingleDeliveryProcessing.deliveryModel.id;
            var materialId = 0;
            var materialType = string.Empty;
            float actualQty = 0;
            // Matched case-insensitively on the saved actual items, only to get the material id
            // and type needed for the delete call.
            var item = SingleDeliveryProcessing.deliveryModel.DeliveryItemActual
                .Where(s => s.material_number.ToUpper() == materialNumber.ToUpper() && ((s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn))
                .FirstOrDefault();
            if (item != null)
            {
                materialId = item.material_id;
                materialType = item.material_type;
            }
            // Rows with actualitemId 0 are used when any exist, otherwise all rows except those
            // marked -1. For example, a single row with id 0 and quantity "4" gives 4.
            actualQty = lstDeliveryProcessingData.Where(s => s.material_number == materialNumber.ToUpper() && (s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn && s.actualitemId == 0)
                .FirstOrDefault() == null ?
                lstDeliveryProcessingData
                .Where(s => s.material_number == materialNumber.ToUpper() && (s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn && s.actualitemId != -1)
                .Sum(x => Convert.ToSingle(x.quantityActual, CultureInfo.InvariantCulture)) :
                lstDeliveryProcessingData
                .Where(s => s.material_number == materialNumber.ToUpper() && (s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn && s.actualitemId == 0)
                .Sum(x => Convert.ToSingle(x.quantityActual, CultureInfo.InvariantCulture));
            // The header total drops by that amount; for example, 10 becomes 6.
            niccActTotalCount -= actualQty;

            // The stored item is deleted only when both the delivery id and the saved material id
            // are known; otherwise only the in-memory state changes.
            if (delivery_ID != 0 && materialId != 0)
            {
                await ((SingleDeliveryProcessing)context).DeleteDeliveryItemActual(delivery_ID, materialId, materialType, isReturn);
            }

            ((SingleDeliveryProcessing)context).UpdateCountTracker(actualQty, isReturn == 0);

            // Saved actual items are removed by material id and type for the current tab.
            SingleDeliveryProcessing.deliveryModel.DeliveryItemActual.RemoveAll(s => s.material_id == materialId && (s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn);

            // Every in-memory row of the material except those marked -1 is removed, so the next
            // redraw starts from the planned quantity again.
            var data = lstDeliveryProcessingData.Where(s => s.material_number.ToUpper() == materialNumber.ToUpper()
                && (s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn && s.actualitemId != -1).ToList();
            if (data.Count > 0)
            {
                foreach (var rmitem in data)
                {
                    lstDeliveryProcessingData.Remove(rmitem);
                }
            }
        }

        /// <summary>
        /// Updates SelectionListICCBarcodes when a barcode checkbox is clicked. Outside edit mode
        /// nothing changes.
        /// </summary>
        protected void ProcessCheckBoxSelection(CheckBox cbSelection, TextView aLabel, TextView textViewUnknownBarcode = null)
        {
            try
            {


                if (bEditMode)
                {
                    cbSelection.Visibility = ViewStates.Visible;

                    // Under IsNIPP the checkbox's new Checked value decides whether to add or
                    // remove. For a return barcode containing "UNKNOWN", the hidden text view's
                    // text is used.
                    if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                    {
                        // not working if checked unchecked again. Rechecking checked bool
                        if (cbSelection.Checked)
                        {
                            if (isReturn == 1 && aLabel.Text.Contains("UNKNOWN"))
                            {
                                SelectionListICCBarcodes.Add(textViewUnknownBarcode.Text);
                            }
                            else
                                SelectionListICCBarcodes.Add(aLabel.Text);
                        }
                        else
                        {
                            if (isReturn == 1 && aLabel.Text.Contains("UNKNOWN"))
                            {
                                SelectionListICCBarcodes.Remove(textViewUnknownBarcode.Text);
                            }
                            else
                                SelectionListICCBarcodes.Remove(aLabel.Text);
                        }
                    }
                    else
                    {
                        // Other backends toggle by list membership and then set the box to match,
                        // whatever state the click left it in.
                        if (SelectionListICCBarcodes.Count != 0 && SelectionListICCBarcodes.Contains(aLabel.Text))
                        {
                            cbSelection.Visibility = ViewStates.Visible;
                            cbSelection.Checked = false;
                            SelectionListICCBarcodes.Remove(aLabel.Text);
                        }
                        else
                        {
                            cbSelection.Visibility = ViewStates.Visible;
                            cbSelection.Checked = true;
                            SelectionListICCBarcodes.Add(aLabel.Text);
                        }
                    }
                }
            }
            catch (System.Exception ex) { NGLog.Logger("ProcessCheckBoxSelection").Error(ex, "Exception"); }
        }

        /// <summary>
        /// Creates the barcode label through the ref parameter. A hidden text view carrying the
        /// barcode is created only for IsNIPP returns whose barcode contains "UNKNOWN"; otherwise
        /// txtView stays null.
        /// </summary>
        private void AddTextView(ref TextView barcodeLabel, int lableId, ref TextView txtView, ref int txtViewID, LinearLayout.LayoutParams paramLable, ref LinearLayout childlayout, SingleDeliveryModel item)
        {
            try
            {
                barcodeLabel = new TextView(context);
                barcodeLabel.TextSize = 15;
                barcodeLabel.TextAlignment = TextAlignment.ViewStart;
                barcodeLabel.SetTextColor(Android.Graphics.Color.Black);
                barcodeLabel.Gravity = GravityFlags.CenterVertical;
                barcodeLabel.Text = item.barcode;
                barcodeLabel.SetPadding(0, 0, 0, 10);
                barcodeLabel.LayoutParameters = paramLable;
                barcodeLabel.Id = lableId;

                if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                {
                    // if it is a return Added code to handle UNKOWN barcode
                    if (isReturn == 1)
                    {
                        if (item.barcode.Contains("UNKNOWN"))
                        {
                            txtView = new TextView(context);
                            txtView.Visibility = ViewStates.Gone;
                            txtView.Text = item.barcode;
                            barcodeLabel.Text = item.barcode;
                            childlayout.AddView(txtView);
                            // Pre-increment through ref: the first hidden view gets 6001, and the
                            // counter stays advanced for the next sub-row.
                            txtView.Id = ++txtViewID;

                        }
                    }
                }
            }
            catch (System.Exception ex) { NGLog.Logger("AddTextView").Error(ex, "Exception"); }

        }

        /// <summary>
        /// Opens the batch dialog for a batch-managed material and returns whether the material is
        /// batch-managed. Barcode registration is released before the check, whether or not a
        /// dialog follows.
        /// </summary>
        private bool ValidateBatchManagementForNICC(string materialNum, string deliveryNumber, string materialDesc, string actualQty, string actualUOM)
        {
            //Since batch information can be NICC as well as ICC, we are using the same method to handle the batch 
            //information for individual items .

            ((SingleDeliveryProcessing)context).DeregisterForBarcodes();
            //Dummy Entry so that the container is not blank
            string barcodeEntry = string.Empty;

            string materialNumber = materialNum.Trim();

            bool isBatchManagedMaterial = ((SingleDeliveryProcessing)context).CheckIfMaterialIsBatchManaged(materialNumber);

            if (isBatchManagedMaterial)
            {
                // This local bool hides the int field inside the if-block; the bundle below still
                // reads the field through this.isReturn.
                bool isReturn = this.isReturn == 1 ? true : false;
                FragmentTransaction ft = this.context.FragmentManager.BeginTransaction();

                // An existing "Batchdialog" fragment is removed in the same transaction, so at
                // most one batch dialog is shown.
                Fragment prev = this.context.FragmentManager.FindFragmentByTag("Batchdialog");
                if (prev != null)
                {
                    ft.Remove(prev);
                }
                ft.AddToBackStack("Batchdialog");

                Bundle args = new Bundle();
                args.PutString("MaterialNumber", materialNumber);
                args.PutString("barcodeEntry", barcodeEntry);
                args.PutString("parentDelivery", "SingleDelivery");
                args.PutString("MaterialDescription", materialDesc.Trim());
                args.PutString("materialQuantity", actualQty.Trim());
                // The delivery number is left-padded with zeros to ten characters; for example,
                // "12345" becomes "0000012345".
                args.PutString("DeliveryNumber", deliveryNumber.Trim().PadLeft(10, '0'));
                args.PutString("UOM", actualUOM.Trim());
                args.PutInt("isBarcodeScaned", 0);
                args.PutInt("isReturnTabClicked", this.isReturn);

                var newFragment = BatchManagementNICCFragment.NewInstance(args, isReturn, context);
                // The user cannot dismiss the dialog by tapping outside it or pressing back.
                newFragment.Cancelable = false;
                newFragment.Show(ft, "Batchdialog");
            }
            return isBatchManagedMaterial;
        }
        private void UpdateActualQuantity(EditText etActualQty, string tvMaterialDesc,
                                         string materialNumber, string material_type, int isReturn)
        {
            // An empty box is written back as "0", so the box and the saved value agree. The save
            // uses the adapter's isReturn field.
            if (string.IsNullOrEmpty(etActualQty.Text))
            {
                etActualQty.Text = "0";
            }
            CreateOrUpdateDeliveryProcessingData(materialNumber, tvMaterialDesc, etActualQty.Text, this.isReturn, material_type);
        }

        private void updateActalItemsForImpress(string materialNumber, int isReturn)
        {
            ((SingleDeliveryProcessing)context).updateActalItemsForImpress(materialNumber, isReturn);
        }



        private float GetQuantity(string tvMaterialNum)
        {
            // Sum of the saved actual quantities for the material on the current tab, using the
            // invariant culture.
            float quantity = SingleDeliveryProcessing.deliveryModel.DeliveryItemActual.Where(s => s.material_number == tvMaterialNum && (s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn).Sum(x => Convert.ToSingle(x.quantity_actual, CultureInfo.InvariantCulture));
            return quantity;
        }

        /// <summary>
        /// Confirms one NICC or HG material. It saves the entered quantity as a confirmed actual
        /// item, flags every row of the material and moves the NICC header total. It always returns
        /// true.
        /// </summary>
        private bool UpdateLoadOnSucess(string material_type, TextView tvMaterialNum,
                                        TextView tvMaterialDesc, EditText etActualQty, bool bIsBatchManaged = false)
        {
            bool bConfirmed = true;
            etActualQty.Enabled = false;
            // With ConfiguredBackendType.IsImpress set, the old quantity counts as 0, so the whole
            // entry is added to the total. Otherwise only the difference is added; for example,
            // saved 3 and entered 5 raise the total by 2.
            float oldQty = ConfigurationController.ConfiguredBackendType.IsImpress ? 0 : GetQuantity(tvMaterialNum.Text);
            float quantity = Convert.ToSingle(etActualQty.Text, CultureInfo.InvariantCulture);
            // Material type "n" is saved as NICC, and every other type as HG.
            if (material_type == "n")
            {
                ((SingleDeliveryProcessing)context).CreateOrUpdateActualItem(tvMaterialNum.Text.Trim(), tvMaterialDesc.Text.Trim(),
                    quantity.ToString(), MaterialType.NICC.ToString(), isReturn, bConfirmed);
            }
            else
            {
                ((SingleDeliveryProcessing)context).CreateOrUpdateActualItem(tvMaterialNum.Text.Trim(), tvMaterialDesc.Text.Trim(),
                                   quantity.ToString(), MaterialType.HG.ToString(), isReturn, bConfirmed);
            }

            //Check and update the coresponding set of items for set numbers.
            lstDeliveryProcessingData.Where(s => s.material_number == tvMaterialNum.Text.Trim()
                && s.is_return == isReturn).ToList().ForEach(x => { x.isConfirmed = bConfirmed; });

            // The batch flag from ValidateBatchManagementForNICC is handed on here.
            setData(quantity.ToString(), isReturn, oldQty, bIsBatchManaged);

            return bConfirmed;
        }

        /// <summary>
        /// Keeps a single selected NICC row. The previous row is reset to light grey, and the new
        /// row gets the highlight colour only on the return tab. Clicking the same row again
        /// changes nothing.
        /// </summary>
        private void ConvertView_Click(object sender, EventArgs e)
        {
            Android.Graphics.Color listColor = new Android.Graphics.Color(245, 245, 245);
            LinearLayout TwoLineListItem = (LinearLayout)sender;
            if (previousSelectd != null)
            {
                if (TwoLineListItem != previousSelectd)
                {
                    previousSelectd.Selected = false;
                    previousSelectd.SetBackgroundColor(listColor);

                    TwoLineListItem.Selected = true;
                    if (isReturn == 1)
                    {
                        TwoLineListItem.SetBackgroundColor(ColorCodes.BackgroundSelected);
                    }

                    previousSelectd = TwoLineListItem;
                }
            }
            else
            {
                TwoLineListItem.Selected = true;
                if (isReturn == 1)
                {
                    TwoLineListItem.SetBackgroundColor(ColorCodes.BackgroundSelected);
                }
                previousSelectd = TwoLineListItem;
            }
        }
        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            // Throws for a position outside listDataHeader; GetGroupView catches and logs that.
            return listDataHeader[groupPosition];
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// The group view is reused, so the header switch gets its handler only when the view is
        /// first inflated.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                string headerTitle = (string)GetGroup(groupPosition);
                // Remembered before inflation so the switch handler is attached only once per
                // view, as the summary above requires.
                bool bNewView = convertView == null;
                if (convertView == null)
                {
                    convertView = context.LayoutInflater.Inflate(Resource.Layout.activity_singledeliveryLvGroup, null);
                }

                TextView tvTripDeliveryHeaderTitle = (TextView)convertView.FindViewById(Resource.Id.tvTripDeliveryHeaderTitle);
                tvTripDeliveryHeaderTitle.Typeface = customFontTypeMed;
                LinearLayout llListHeader = (LinearLayout)convertView.FindViewById(Resource.Id.llListHeader);
                LinearLayout llNIccHeader = (LinearLayout)convertView.FindViewById(Resource.Id.llNIccHeader);
                Android.Widget.Switch swScndHdrConfirmation = convertView.FindViewById<Android.Widget.Switch>(Resource.Id.swScndHdrConfirmation);

                TextView tvNIccQty = convertView.FindViewById<TextView>(Resource.Id.tvNIccQty);
                TextView tvNIccUOM = convertView.FindViewById<TextView>(Resource.Id.tvNIccUOM);
                TextView tvNIccUOMDesc = convertView.FindViewById<TextView>(Resource.Id.tvNIccUOMDesc);

                tvNIccQty.Typeface = customFontTypeMed;
                tvNIccUOM.Typeface = customFontTypeMed;
                tvNIccUOMDesc.Typeface = customFontTypeMed;

                swScndHdrConfirmation.Focusable = false;

                llNIccHeader.Visibility = ViewStates.Gone;
                Android.Graphics.Color colornormal = new Android.Graphics.Color(167, 180, 183);
                Android.Graphics.Color colorexpanded = new Android.Graphics.Color(228, 236, 238);
                // The header switch is on only when no NICC or HG row of the tab is unconfirmed.
                // An empty group therefore shows it as on.
                if (lstDeliveryProcessingData.Where(s => !s.isConfirmed && (s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn).ToList().Count != 0)
                {
                    // bHeaderChecked is set before Checked. When a reused view's handler fires
                    // from this assignment, ToggleOnHeaderCheckedChangeEvent finds the flag
                    // already matching and skips the work for each material.
                    bHeaderChecked = false;
                    swScndHdrConfirmation.Checked = false;

                }
                else
                {
                    bHeaderChecked = true;
                    swScndHdrConfirmation.Checked = true;
                }

                // The tag is refreshed on every call, so the handler on a reused view reads the
                // current title.
                swScndHdrConfirmation.Tag = headerTitle;
                if (bNewView)
                {
                    swScndHdrConfirmation.CheckedChange += (a, b) =>
                    {
                        ToggleOnHeaderCheckedChangeEvent(swScndHdrConfirmation.Tag.ToString(), tvTripDeliveryHeaderTitle, swScndHdrConfirmation);
                    };
                }

                if (groupPosition == 0)
                {
                    // The title is followed by actual/planned. For example, totals 3 and 10 append
                    // "3/10".
                    tvTripDeliveryHeaderTitle.Text = headerTitle + iccActTotalCount.ToString() + "/" + iccPlnTotalCount.ToString();
                }

                if (groupPosition == 1)
                {
                    tvTripDeliveryHeaderTitle.Text = headerTitle + niccActTotalCount.ToString() + "/" + niccPlnTotalCount.ToString();
                }

                // An expanded group gets the darker grey (167,180,183) and a collapsed one the
                // lighter (228,236,238). The NICC column header appears only under the expanded
                // NICC group.
                if (isExpanded)
                {
                    llListHeader.SetBackgroundColor(colornormal);
                    if (groupPosition == 1)
                    {
                        llNIccHeader.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        llNIccHeader.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    llListHeader.SetBackgroundColor(colorexpanded);
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger("GetGroupView").Error(ex, "Exception");
            }

            return convertView;
        }

        /// <summary>
        /// Shows the given text in an OK popup of the hosting activity.
        /// </summary>
        private void dissmissDialogOnOk(string strDesc)
        {
            ((IPopUpDisplayService)context).ShowPopupOk(strDesc, null);
        }

        /// <summary>
        /// Confirms or unconfirms every NICC and HG material of the tab from the header switch.
        /// Work is done only when the switch state and bHeaderChecked disagree, and the flag
        /// follows the switch once the last material is reached.
        /// </summary>
        private void ToggleOnHeaderCheckedChangeEvent(string headerTitle, TextView tvTripDeliveryHeaderTitle, Android.Widget.Switch swScndHdrConfirmation)
        {
            //Change to update the number of filed that are groupped per NICC item
            var lstItems = lstDeliveryProcessingData.Where(x => (x.material_type == "n" || x.material_type == "h") && x.is_return == isReturn).GroupBy(g => g.material_number).Select(s => s.Key).ToList();
            int iCnt = lstItems.Count();
            int iCounter = 0;
            bool isBatchManaged = false;
            foreach (var item in lstItems)
            {
                iCounter++;

                var result = lstDeliveryProcessingData.Where(s => s.material_number == item && (s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn);

                string itemNumber = result.Select(s => s.material_number).FirstOrDefault();
                string itemDesc = result.Select(s => s.material_description).FirstOrDefault() == null ? string.Empty : result.Select(s => s.material_description).FirstOrDefault();
                string itemMaterialType = result.Select(s => s.material_type).FirstOrDefault();
                bool isConfimed = result.Select(s => s.isConfirmed).FirstOrDefault();
                string uom = result.Select(s => s.uom).FirstOrDefault();
                // Same rule as in UpdateLoadOnSucess: 0 under ConfiguredBackendType.IsImpress,
                // otherwise the saved actual quantity, so setData adds only the difference.
                float oldQty = ConfigurationController.ConfiguredBackendType.IsImpress ? 0 : SingleDeliveryProcessing.deliveryModel.DeliveryItemActual.Where(s => s.material_number == itemNumber && (s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn).Sum(x => Convert.ToSingle(x.quantity_actual, CultureInfo.InvariantCulture));

                float quantity = 0;
                // The quantity to confirm is the sum of the in-memory actual entries of the
                // material.
                quantity = lstDeliveryProcessingData.Where(s => s.material_number == itemNumber && (s.material_type == "n" || s.material_type == "h") && s.is_return == isReturn).Sum(x => Convert.ToSingle(x.quantityActual, CultureInfo.InvariantCulture));

                if (swScndHdrConfirmation.Checked)
                {
                    // Only confirms when the header was not already on, so the programmatic
                    // Checked set in GetGroupView does no per-material work.
                    if (!bHeaderChecked)
                    {
                        if (!isConfimed)
                        {
                            // The first unconfirmed batch-managed material on delivery opens the
                            // batch dialog and the loop stops; later materials are not confirmed
                            // in this pass.
                            if (batchManagedNICCItems.Contains(itemNumber) && isReturn == 0)
                            {
                                if (batchManagedNICCItems.Contains(itemNumber) && isReturn == 0)
                                {
                                    // The break stops the loop before iCounter reaches iCnt. For
                                    // example, with three materials where the second is
                                    // batch-managed, the first is confirmed, the dialog opens for
                                    // the second, the third is untouched and bHeaderChecked stays
                                    // false.
                                    ValidateBatchManagementForNICC(itemNumber, SingleDeliveryInfo.Instance.DeliveryNumber, itemDesc, quantity.ToString(), uom);
                                    isBatchManaged = true;
                                    break;
                                }
                            }
                            else
                            {
                                //If it is an ImpressConfiguration, when confirm entry is turned on, then create new actual items for remaining qty from planned.
                                if (ConfigurationController.ConfiguredBackendType.IsImpress)
                                {
                                    updateActalItemsForImpress(itemNumber.Trim(), isReturn);
                                }

                                if (itemMaterialType == "n")
                                {
                                    ((SingleDeliveryProcessing)context).CreateOrUpdateActualItem(itemNumber.Trim(), itemDesc.Trim(), quantity.ToString(),
                                    MaterialType.NICC.ToString(), isReturn, true);
                                }
                                else
                                {
                                    ((SingleDeliveryProcessing)context).CreateOrUpdateActualItem(itemNumber.Trim(), itemDesc.Trim(), quantity.ToString(),
                                    MaterialType.HG.ToString(), isReturn, true);
                                }
                                //Check and update the coresponding set of items for set numbers.
                                lstDeliveryProcessingData.Where(s => s.material_number == itemNumber.Trim()
                                    && s.is_return == isReturn).ToList().ForEach(x => { x.isConfirmed = true; });
                                setData(quantity.ToString(), isReturn, oldQty);
                            }
                        }
                        //If it the last item and previously it was not checked, then set the bHeaderChecked flag to true.
                        if(iCounter==iCnt)
                            bHeaderChecked = true;
                    }
                }
                else
                {
                    // Only unconfirms when the header was on. Each confirmed material loses its
                    // batch data (on the delivery tab), its confirmation and its saved actual
                    // item.
                    if (bHeaderChecked)
                    {
                        if (isConfimed)
                        {
                            if (isReturn == 0)
                            {
                                ClearBatchInformation(itemNumber, SingleDeliveryInfo.Instance.DeliveryNumber);

                            }
                            ConfirmItem(false, itemNumber, itemMaterialType);
                            DeleteActualItemOnToggleOff(itemNumber);
                        }
                        //If it the last item and previously it was checked, then reset the bHeaderChecked flag.
                        if(iCounter==iCnt)
                            bHeaderChecked = false;
                    }
                }
            }
            // The title keeps its old totals while a batch dialog is open.
            if (!isBatchManaged)
            {
                tvTripDeliveryHeaderTitle.Text = headerTitle + niccActTotalCount.ToString() + "/" + niccPlnTotalCount.ToString();
            }
            NotifyDataSetChanged();
        }
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Every row takes clicks, including the no-data placeholder.
            return true;
        }
        /// <summary>
        /// Moves the NICC actual header total from the old to the new quantity. For example, a
        /// total of 10 with old 3 and new "5" becomes 12. It then lets the activity update its
        /// quantity display for the tab and refreshes the list.
        /// </summary>
        private void setData(string quantity, int isRetrun, float oldQty, bool bIsBatchManaged = false)
        {
            niccActTotalCount -= oldQty;
            niccActTotalCount += Convert.ToSingle(quantity, CultureInfo.InvariantCulture);

            ((SingleDeliveryProcessing)context).SetQuantityInfo(isRetrun == 0 ? true : false);
            if ((isRetrun == 0) && !bIsBatchManaged)
            {
                NotifyDataSetChanged();
            }
            else
            {
                NotifyDataSetChanged();
            }
        }


        /// <summary>
        /// Selects an ICC row. It stores the row's material number in the static SelectedICCMatNum,
        /// greys the previous row's header, and tints the new header light blue when a number is
        /// present.
        /// </summary>
        private void ICC_View_Click(object sender, EventArgs e)
        {

            LinearLayout llChild = (LinearLayout)sender;
            llChild.Selected = true;
            llChild.SetBackgroundColor(ColorCodes.BackgroundSelected);
            var colorLayout = llChild.FindViewById<LinearLayout>(Resource.Id.llChildItemHeader);

            SingleDeliveryProcessing.SelectedICCMatNum = llChild.FindViewById<TextView>(Resource.Id.tvMaterialNum).Text;

            if (PrevICCChildPos != -1)
            {
                var previousICCChild = parentViewGroup.GetChildAt(PrevICCChildPos);
                // The earlier row is found by its index among the parent's current children and
                // skipped when nothing is at that index.
                previousICCChild?.FindViewById<LinearLayout>(Resource.Id.llChildItemHeader).SetBackgroundColor(ColorCodes.Grey);
            }
            if (!string.IsNullOrEmpty(SingleDeliveryProcessing.SelectedICCMatNum))
            {
                colorLayout.SetBackgroundColor(ColorCodes.LighBlue);
                selectedICCmaterial = SingleDeliveryProcessing.SelectedICCMatNum;
            }
            else
            {
                selectedICCmaterial = string.Empty;
                colorLayout.SetBackgroundColor(ColorCodes.Grey);
            }
            if (parentViewGroup != null)
            {
                // When called from GetChildView, the new row is not attached to the parent yet, so
                // IndexOfChild returns -1 and no previous row is remembered.
                PrevICCChildPos = parentViewGroup.IndexOfChild(llChild); ;
            }
        }

        /// <summary>
        /// Warns about actual exceeding planned. With both quantities empty, it lists every saved
        /// NICC or HG actual item of the tab that is over plan. Otherwise it compares the two
        /// values given, for example "7" against "5". Parse errors are logged.
        /// </summary>
        protected void CheckandWarnQuantityMismatch(string materialNumber, string actualQuantity, string plannedQuantity)
        {
            bool isMisMatch = false;
            try
            {
                // For Unknown type, if actual and planned values are zero, then lets check for all the 
                // unknown materials for mismatch betwee planned and actual.
                if (string.IsNullOrEmpty(actualQuantity) && string.IsNullOrEmpty(plannedQuantity))
                {
                    materialNumber = string.Join(",", SingleDeliveryProcessing.deliveryModel.DeliveryItemActual.
                                Where(s => s.is_return == isReturn && (s.material_type == "n" || s.material_type == "h") &&
                                           Convert.ToSingle(s.quantity_actual, CultureInfo.InvariantCulture) >
                                           Convert.ToSingle(s.quantity_planned, CultureInfo.InvariantCulture))
                                .Select(s => s.material_number));

                    // Warns when the comma-joined material numbers are longer than one character.
                    if (materialNumber.Length > 1)
                    {
                        isMisMatch = true;
                    }
                }
                else
                {
                    float qtyEntered = Convert.ToSingle(actualQuantity, CultureInfo.InvariantCulture);
                    float qtyPlanned = Convert.ToSingle(plannedQuantity, CultureInfo.InvariantCulture);
                    if (qtyEntered > qtyPlanned)
                    {
                        isMisMatch = true;
                    }
                }

                if (isMisMatch)
                {
                    ((IPopUpDisplayService)context).ShowPopupOk(LNGResourceManager.Instance.GetString("QuantityMismatch") + " " + materialNumber, null);
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger("CheckandWarnQuantityMismatch").Error(ex, "Exception");
            }
        }


        /// <summary>
        /// async void: callers continue without waiting for the activity to finish clearing the
        /// batch data.
        /// </summary>
        private async void ClearBatchInformation(string materialnumber, string deliveryNumber)
        {

            await ((SingleDeliveryProcessing)context).ClearBatchInformation(materialnumber.Trim());

        }

        private async void ShowBatchInformationForNICC(string material_number)
        {
            // NICC lookup passes no barcode and false; the ICC variant below passes the entry's
            // barcode and true.
            string result = await ((SingleDeliveryProcessing)context).ShowBatchInformation(material_number.Trim(), string.Empty, false);
            ((IPopUpDisplayService)context).ShowPopupOk(result, null);
        }

        private async void ShowBatchInformationForICC(SingleDeliveryModel item)
        {
            string result = await ((SingleDeliveryProcessing)context).ShowBatchInformation(item.material_number.Trim(), item.barcode, true);
            ((IPopUpDisplayService)context).ShowPopupOk(result, null);
        }

        /// <summary>
        /// The in-memory rows of the material change only when the activity reports success. The
        /// returned value is always 0.
        /// </summary>
        private async Task<int> ConfirmItem(bool bFlag, string material_number, string materialType)
        {
            if (await ((SingleDeliveryProcessing)context).ConfirmItems(bFlag, material_number, materialType, isReturn))
            {
                lstDeliveryProcessingData.Where(s => s.material_number == material_number && s.is_return == isReturn).ToList()
                    .ForEach(x => { x.isConfirmed = bFlag; });
            }

            return 0;

        }

        /// <summary>
        /// The activity gets the shared list along with the values. A non-null result is appended
        /// to it; null leaves the list as the activity left it. Callers do not wait for this to
        /// finish.
        /// </summary>
        private async void CreateOrUpdateDeliveryProcessingData(string materialNumber, string materialDescription, string quantity, int isReturn, string materialType)
        {
            var singleDeliveryModel = await((SingleDeliveryProcessing)context).CreateOrUpdateDeliveryProcessingData(materialNumber, materialDescription, quantity, isReturn,
                        materialType, lstDeliveryProcessingData);
            if (singleDeliveryModel != null)
            {
                lstDeliveryProcessingData.Add(singleDeliveryModel);
            }
        }


        /// <summary>
        /// manage the item edit mode.
        /// </summary>
        /// <returns><c>true</c>, if editable mode was ised, <c>false</c> otherwise.</returns>
        public bool IsEditableMode()
        {
            return bEditMode;
        }

        /// <summary>
        /// Manage the item editable mode.
        /// </summary>
        /// <param name="bEditableMode">If set to <c>true</c> b editable mode.</param>
        public void SetEditableMode(bool bEditableMode)
        {
            // Does not redraw. The caller must refresh the list for checkboxes and the delete
            // button to follow.
            bEditMode = bEditableMode;
        }

        public int GetBatchManagedNICCCount()
        {
            // Counts materials collected while NICC rows were drawn, so it reflects only rows
            // drawn so far.
            if (batchManagedNICCItems != null)
            {
                return batchManagedNICCItems.Count();
            }
            return 0;
        }

        public void RemoveBatchManagedNICCItemsIfExist(string materialNumber)
        {
            // Once removed, the header switch confirms this material directly instead of opening
            // the batch dialog, until a redraw adds it again.
            if (batchManagedNICCItems.Contains(materialNumber))
            {
                batchManagedNICCItems.Remove(materialNumber);
            }
        }

        public void ClearSelectionListICCBarcodes()
        {
            SelectionListICCBarcodes.Clear();
        }

        public int SelectionListICCBarcodesCount()
        {
            return SelectionListICCBarcodes.Count();
        }

        public List<string> GetSelectionListICCBarcodes()
        {
            // Returns the live list, so the caller's changes and this adapter's selection are the
            // same data.
            return SelectionListICCBarcodes;
        }
        #endregion

        internal int GetLastMaterialIndex()
        {
            // Needs GetChildrenCount for group 1 to have run first, because lstNICC is assigned
            // only there.
            return lstNICC.Count;
        }
    }
}
