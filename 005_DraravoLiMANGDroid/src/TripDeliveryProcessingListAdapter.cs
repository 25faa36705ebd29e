/*
 * Drives an Android expandable list with three groups of delivery materials for one trip delivery.
 * Group 0 holds records of type i or l, group 1 types n, h or c, and group 2 type s, each filtered
 * to the current isReturn value. The constructor or UpdateTripDeliveryProcessingListAdapter loads
 * a DTO of records, totals and reason codes. GetChildrenCount then builds the per-group
 * material-number lists that GetChild and GetChildView read, so it must run for a group before
 * that group's rows are drawn. Group 1 rows carry an editable quantity and confirmation switch
 * whose changes go to the activity and return as a new DTO.
 */
using System;
using System.Text;
using System.Linq;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using static Android.Widget.CompoundButton;
using Android.OS;
using Android.Graphics;
using Android.Content;
using Android.Views.InputMethods;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Keeps the record list, its per-group material lists and the selection state between renders.
    /// Every handler writes back into these fields and then calls NotifyDataSetChanged to redraw
    /// the list.
    /// </summary>
    public class TripDeliveryProcessingListAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// When true, barcode panels open on every group 0 and 2 row, selection checkboxes show,
        /// and taps on barcode rows toggle selection. EnableItemSelection turns it on, and the
        /// activity's toolbar buttons follow it on each render.
        /// </summary>
        public bool bEditMode;


        /// <summary>
        /// Material number of the latest scan for group 0. A matching row is highlighted and
        /// selected when drawn, and any non-empty value also stops the first drawn row from being
        /// auto-selected.
        /// </summary>
        string lastAddedBarcodeMaterialNumber;
        /// <summary>
        /// Same role as lastAddedBarcodeMaterialNumber, but for group 2 rows.
        /// </summary>
        string lastAddedConcentratorBarcodeMaterialNumber;
        /// <summary>
        /// Distinct material numbers shown in group 0, in display order. GetChildrenCount rebuilds
        /// it only under specific conditions, so the order can stay the same across redraws.
        /// </summary>
        List<string> ICC = new List<string>();
        /// <summary>
        /// Distinct material numbers of group 1. Like SERVICE, it is rebuilt on every
        /// GetChildrenCount call and stays null until the first one; GetChild then logs and returns
        /// an empty string.
        /// </summary>
        List<string> NICC;
        List<string> SERVICE;
        List<string> listDataHeader;
        /// <summary>
        /// All processing records of the delivery, in both directions. The whole list is replaced
        /// whenever the activity returns a new DTO.
        /// </summary>
        List<TripDeliveryProcessingData> lstDeliveryProcessingData;
        Delivery TripDelivery;
        /// <summary>
        /// Row currently selected in group 1 while in return mode, or null when none is.
        /// ConvertView_Click uses it to keep the selection to a single row.
        /// </summary>
        LinearLayout previousSelectd;
        LinearLayout PreviousICCSelected;
        /// <summary>
        /// Material number of the selected group 0 row. It is set by first-row auto-selection, by
        /// the last-scan highlight or by ICC_View_Click, and is empty when nothing is selected.
        /// </summary>
        public string selectedICCmaterial = string.Empty;
        public string selectedServicematerial = string.Empty;
        public string selectedServicematerialDesc = string.Empty;
        /// <summary>
        /// Child index inside iccParent of the last highlighted row, or -1 before any row is
        /// highlighted. ICC_View_Click greys that child's header before highlighting the new row.
        /// </summary>
        int PrevICCChildPos = -1;
        int PrevServiceChildPos = -1;
        /// <summary>
        /// True until the first group 0 or group 2 row is drawn after construction or update; that
        /// row is then highlighted and selected. Both groups share the flag, so whichever group
        /// draws first consumes it.
        /// </summary>
        bool isFirstItem = true;
        /// <summary>
        /// Actual and planned totals per group, shown in the header as actual/planned. Inside the
        /// adapter only the group 1 actual total changes, through setData and delete results.
        /// </summary>
        float iccActTotalCount;
        float iccPlnTotalCount;
        float niccActTotalCount;
        float niccPlnTotalCount;
        float serviceActTotalCount;
        float servicePlnTotalCount;
        /// <summary>
        /// Direction shown by the adapter, 0 or 1, which every query compares with a record's
        /// is_return. Value 1 enables complaint buttons, reason code dialogs and return-row
        /// selection; value 0 enables batch handling for group 1.
        /// </summary>
        int isReturn;
        /// <summary>
        /// Set to true when a reason code dialog opens, which blocks opening another one. Nothing
        /// in this adapter sets it back to false.
        /// </summary>
        public bool IsFragmentShown;
        int childrenCount;
        /// <summary>
        /// Public selection sets of barcode,material strings. ToggleBarcodeSelection fills them in
        /// edit mode, and EnableItemSelection empties them.
        /// </summary>
        public List<string> SelectionListICCBarcodes = new List<string>();
        public List<string> SelectionListServiceBarcodes = new List<string>();
        /// <summary>
        /// Whether every group 1 record was confirmed at the last header render. It is sent with
        /// each header confirmation call and updated from the results.
        /// </summary>
        bool bHeaderChecked;
        /// <summary>
        /// Batch state sent with each header confirmation call; UpdateBatchVariable clears it. When
        /// it is set after the loop, the header title is rewritten.
        /// </summary>
        bool bBatchItemsFound;
        /// <summary>
        /// Group 1 materials that are batch managed. Each delivery-row render replaces this list
        /// with the result of GetNiccBatchItems, and header confirmations pass it along.
        /// </summary>
        public List<string> batchManagedNICCItems = new List<string>();
        /// <summary>
        /// Maps reason id to reason text, taken from the DTO. Barcode reason labels and the reason
        /// codes of group 0 and 2 rows read it.
        /// </summary>
        Dictionary<int, string> reasonCodesDictionary = new Dictionary<int, string>();
        /// <summary>
        /// Maps each header switch to the CheckedChange handler last attached to it, so a recycled
        /// header can detach the old handler before adding a new one. Without this, every redraw
        /// would stack another handler, and one toggle would run the confirmation loop several
        /// times.
        /// </summary>
        Dictionary<Switch, EventHandler<CheckedChangeEventArgs>> headerSwitchHandlers = new Dictionary<Switch, EventHandler<CheckedChangeEventArgs>>();
        /// <summary>
        /// Loaded once per adapter from the app assets and applied to quantity texts, plus and
        /// minus buttons and header texts.
        /// </summary>
        Typeface customFontTypeMed = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
        /// <summary>
        /// Caches group 0's list together with the isReturn value it was built for.
        /// GetChildrenCount compares both to decide whether to rebuild and re-sort the list.
        /// </summary>
        KeyValuePair<int, List<string>> kvpIccDirMapping = new KeyValuePair<int, List<string>>(0, new List<string>());
        /// <summary>
        /// Sync flag taken from the DTO. Any non-null, non-zero value marks the delivery as
        /// synchronised, and a value of exactly 1 also forces group 0 to be re-sorted.
        /// </summary>
        int? isSapSyncronised;
        TripDeliveryProcessing context;
        /// <summary>
        /// Parent views of the last drawn group 0 and group 2 rows. The click handlers use them to
        /// find the previously highlighted row by index.
        /// </summary>
        ViewGroup iccParent, serviceParent;
        /// <summary>
        /// Title view of the most recently drawn header. The header switch handler writes to it
        /// after its loop, so it updates whichever header was drawn last.
        /// </summary>
        TextView tvTripDeliveryHeaderTitle;
        /// <summary>
        /// Quantity text from before the user started editing, captured on tap. It is restored when
        /// an entered value exceeds 99999.
        /// </summary>
        string prevActualVal;
        /// <summary>
        /// Together with reset, forces the next GetChildrenCount for group 0 to rebuild and re-sort
        /// the list. Both flags are cleared afterwards, so the order then stays fixed.
        /// </summary>
        bool isFromGetSeial;
        bool reset;
        /// <summary>
        /// Copies the DTO into fields without refreshing any view, and isFirstItem keeps its
        /// initial value of true. A Reset of true, or a sync flag of exactly 1, makes the next
        /// group 0 count rebuild its ordering.
        /// </summary>
        public TripDeliveryProcessingListAdapter(TripDeliveryProcessing context, TripDeliveryProcessingDto objDto, bool Reset = false)
        {
            this.context = context;
            this.listDataHeader = objDto.lstDataHeader;
            this.lstDeliveryProcessingData = objDto.lstDeliveryProcessingData;
            this.iccActTotalCount = objDto.IccActualTotalCount;
            this.iccPlnTotalCount = objDto.IccPlanedTotalCount;
            this.niccActTotalCount = objDto.NiccActualTotalCount;
            this.niccPlnTotalCount = objDto.NiccPlanedTotalCount;
            this.serviceActTotalCount = objDto.ServiceActualTotalCount;
            this.servicePlnTotalCount = objDto.ServicePlannedTotalCount;
            this.isReturn = objDto.Return;
            this.reasonCodesDictionary = objDto.ReasonCodes;
            this.lastAddedBarcodeMaterialNumber = objDto.LastAddedBarcodeMaterialNumber;
            this.lastAddedConcentratorBarcodeMaterialNumber = objDto.LastAddedConcentratorBarcodeMaterialNumber;
            this.isSapSyncronised = objDto.ShouldBeSyncronised;
            TripDelivery = objDto.TripDelivery;
            this.isFromGetSeial = isSapSyncronised == 1 ? true : false;
            this.reset = Reset;
        }

        /// <summary>
        /// Reloads the same fields as the constructor from a new DTO and turns first-row
        /// auto-selection back on. It does not call NotifyDataSetChanged, so the list only changes
        /// when the caller triggers a redraw. Batch state, selections and the cached group 0 order
        /// are kept.
        /// </summary>
        public void UpdateTripDeliveryProcessingListAdapter(TripDeliveryProcessing context, TripDeliveryProcessingDto objDto, bool Reset = false)
        {
            this.context = context;
            this.listDataHeader = objDto.lstDataHeader;
            this.lstDeliveryProcessingData = objDto.lstDeliveryProcessingData;
            this.iccActTotalCount = objDto.IccActualTotalCount;
            this.iccPlnTotalCount = objDto.IccPlanedTotalCount;
            this.niccActTotalCount = objDto.NiccActualTotalCount;
            this.niccPlnTotalCount = objDto.NiccPlanedTotalCount;
            this.serviceActTotalCount = objDto.ServiceActualTotalCount;
            this.servicePlnTotalCount = objDto.ServicePlannedTotalCount;
            this.isReturn = objDto.Return;
            this.reasonCodesDictionary = objDto.ReasonCodes;
            this.lastAddedBarcodeMaterialNumber = objDto.LastAddedBarcodeMaterialNumber;
            this.lastAddedConcentratorBarcodeMaterialNumber = objDto.LastAddedConcentratorBarcodeMaterialNumber;
            this.TripDelivery = objDto.TripDelivery;
            this.isSapSyncronised = objDto.ShouldBeSyncronised;
            this.isFirstItem = true;
            this.isFromGetSeial = isSapSyncronised == 1 ? true : false;
            this.reset = Reset;
        }

        /// <summary>
        /// Clears the batch flag that the header confirmation loop reads and sends.
        /// </summary>
        public void UpdateBatchVariable()
        {
            this.bBatchItemsFound = false;
        }
        #region Common
        /// <summary>
        /// One group per header title. GetChildrenCount and GetChildView handle group positions 0,
        /// 1 and 2 only.
        /// </summary>
        public override int GroupCount => listDataHeader.Count;

        public override bool HasStableIds => false;

        /// <summary>
        /// Reads the list that GetChildrenCount last built for the group. An unknown group gives an
        /// empty string. An index outside the list, or a list not yet built, is logged and also
        /// gives an empty string.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            string childMaterialNumber = string.Empty;
            try
            {
                switch (groupPosition)
                {
                    case 0:
                        childMaterialNumber = ICC[childPosition];
                        break;
                    case 1:
                        childMaterialNumber = NICC[childPosition];
                        break;
                    case 2:
                        childMaterialNumber = SERVICE[childPosition];
                        break;
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

            return childMaterialNumber;
        }

        /// <summary>
        /// True for any non-null, non-zero sync flag. For example, a flag of 2 makes this true
        /// while isFromGetSeial stays false.
        /// </summary>
        public bool IsSapSyncronisedDelivery
        {
            get
            {
                if (isSapSyncronised != null)
                {
                    if (isSapSyncronised != 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Child ids are plain positions, which matches HasStableIds being false.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition) => childPosition;

        /// <summary>
        /// Builds the material-number list for a group and returns its size, but reports 1 for an
        /// empty group so the list draws one placeholder row. For example, records with material
        /// numbers A, A and B give 2, while no records give 1 and GetChildView shows the
        /// nothing-found text. An exception also returns 1.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            int childCount = 0;
            try
            {
                switch (groupPosition)
                {
                    case 0:

                        // Counts distinct group 0 materials so that added or removed materials are
                        // detected without re-sorting on every redraw.
                        var iccMaterialCount = lstDeliveryProcessingData.Where(x => (x.material_type == "i" || x.material_type == "l") && x.is_return == isReturn).GroupBy(g => g.material_number).Select(s => s.Key).Count();
                        // Re-sorts only on reset, after a sync, when the material count changed or
                        // when the direction changed. Otherwise the cached order is reused
                        // unchanged, even if quantities now differ.
                        if (reset || isFromGetSeial || iccMaterialCount != kvpIccDirMapping.Value.Count() || kvpIccDirMapping.Key != isReturn)
                        {
                            // Materials with no planned item come first, then SortByQty puts
                            // over-delivered ones first, then item number breaks ties. GroupBy
                            // keeps keys in first-appearance order, so each material lands where
                            // its first record sorts. Example: excesses of 3 and 1 give keys -3
                            // and -1, ahead of 0.
                            ICC = lstDeliveryProcessingData.Where(x => (x.material_type == "i" || x.material_type == "l") && x.is_return == isReturn)
                                        .OrderBy(x => SortByPlannedItem(x.material_number)).ThenBy(x => SortByQty(x.material_number)).ThenBy(x => x.delivery_item_number)
                                        .GroupBy(g => g.material_number).Select(s => s.Key).ToList();
                            kvpIccDirMapping = new KeyValuePair<int, List<string>>(isReturn, ICC);
                            isFromGetSeial = false;
                            reset = false;
                        }
                        childCount = ICC.Count;
                        break;
                    case 1:
                        NICC = lstDeliveryProcessingData.Where(x => (x.material_type == "n" || x.material_type == "h" || x.material_type == "c") && x.is_return == isReturn).GroupBy(g => g.material_number).Select(s => s.Key).ToList();
                        childCount = NICC.Count;
                        break;
                    case 2:
                        SERVICE = lstDeliveryProcessingData.Where(x => x.material_type == "s" && x.is_return == isReturn).GroupBy(g => g.material_number).Select(s => s.Key).ToList();
                        childCount = SERVICE.Count;
                        break;
                }
                childrenCount = childCount == 0 ? 1 : childCount;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

            return childCount == 0 ? 1 : childCount;
        }

        /// <summary>
        /// Inflates a new row view on every call instead of reusing convertView, so the += handlers
        /// below always start on a fresh view and never pile up. Each group has its own branch, and
        /// each branch draws a placeholder row when its list is empty.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                var headerTitle = (string)GetGroup(groupPosition);
                string material_number = string.Empty;
                if (groupPosition == 0)
                {
                    convertView = View.Inflate(context, Resource.Layout.TripDeliveryIccList, null);
                    TextView tvMaterialNum = convertView.FindViewById<TextView>(Resource.Id.tvIccMaterialNum);
                    TextView tvMaterialDesc = convertView.FindViewById<TextView>(Resource.Id.tvIccMaterialDesc);
                    TextView tvIccQty = convertView.FindViewById<TextView>(Resource.Id.tvIccQty);
                    TextView tvIccUOM = convertView.FindViewById<TextView>(Resource.Id.tvIccUOM);
                    TextView tvReasonCode = convertView.FindViewById<TextView>(Resource.Id.tvIccReasonCode);
                    ImageButton btnShowBarcodes = convertView.FindViewById<ImageButton>(Resource.Id.btn_showBarcode);
                    bool hasReasonCode = false;
                    bool hasUOM = false;

                    // Empty list: GetChildrenCount returned 1, so this single row shows the
                    // nothing-found text stretched across the row.
                    if (this.ICC.Count == 0)
                    {
                        tvMaterialNum.SetText(Resource.String.txt_nothingFound, TextView.BufferType.Normal);
                        LinearLayout.LayoutParams tvMaterialNumLayout = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 15);
                        tvMaterialNumLayout.SetMargins(5, 0, 0, 0);
                        tvMaterialNum.LayoutParameters = tvMaterialNumLayout;
                        tvMaterialDesc.Text = string.Empty;
                        tvIccQty.Text = string.Empty;
                        tvIccUOM.Text = string.Empty;
                    }
                    else
                    {
                        // items holds every group 0 record of this material and direction, newest
                        // time_stamp first, so the FirstOrDefault calls below read the newest
                        // record.
                        material_number = (string)GetChild(groupPosition, childPosition);
                        iccParent = parent;
                        convertView.Click += ICC_View_Click;
                        List<TripDeliveryProcessingData> items = lstDeliveryProcessingData.Where(s => s.material_number == material_number && (s.material_type == "i" || s.material_type == "l") && s.is_return == isReturn).OrderByDescending(x => x.time_stamp).ToList();
                        LinearLayout LL_Barcode = convertView.FindViewById(Resource.Id.LL_Barcode) as LinearLayout;
                        // In edit mode every row opens its barcode panel with checkboxes and
                        // switches on the activity's delete button, and depending on the backend
                        // also the complaint and batch buttons. Each row render sets these shared
                        // buttons again.
                        if (bEditMode)
                        {
                            LL_Barcode.Visibility = ViewStates.Visible;
                            // The flag passed here is true only when
                            // TripDeliveryController.IsImpress is set and the actual sum is above
                            // the planned sum, for example actual 3 against planned 2.
                            // LoadMaterialBarcodes also requires a synchronised delivery before it
                            // marks barcodes red.
                            LoadMaterialBarcodes(items, LL_Barcode, TripDeliveryController.IsImpress && (items.Sum(x => Convert.ToSingle(x.quantityActual)) > items.Sum(x => Convert.ToSingle(x.quantityPlanned))));
                            if (isReturn == 1 && !ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                            {
                                context.btnComplaint.Visibility = ViewStates.Visible;
                            }
                            context.btnDelete.Visibility = ViewStates.Visible;
                            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                            {
                                context.btnBatchIcon.Visibility = ViewStates.Visible;
                                context.btnInfo.Visibility = ViewStates.Gone;
                            }
                            context.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_action_cancel_edit);
                        }
                        else
                        {
                            context.btnDelete.Visibility = ViewStates.Invisible;
                            context.btnBatchIcon.Visibility = ViewStates.Gone;
                            context.btnInfo.Visibility = ViewStates.Invisible;
                            context.btnComplaint.Visibility = ViewStates.Invisible;
                            context.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_open_drawer);
                        }
                        tvMaterialNum.Text = items.FirstOrDefault().material_number;
                        tvMaterialDesc.Text = items.FirstOrDefault().material_description;

                        // On synchronised deliveries the material number turns red for UNKNOWN
                        // materials, when the newest record has planned 0, or when the actual sum
                        // is above the planned sum, for example 3 against 2.
                        if (IsSapSyncronisedDelivery)
                        {
                            if (tvMaterialNum.Text.Equals("UNKNOWN") || (items.FirstOrDefault().quantityPlanned == 0.0f) || (items.Sum(x => Convert.ToSingle(x.quantityActual)) > items.Sum(x => Convert.ToSingle(x.quantityPlanned))))
                                tvMaterialNum.SetTextColor(Color.Red);
                        }
                        int? icc_reason_code_id = null;
                        // Takes the first return record whose reason code is not -1. For
                        // deliveries this stays null, because is_return must be 1.
                        icc_reason_code_id = items.FirstOrDefault(s => s.is_return == 1 && (s.reasoncode_id != -1))?.reasoncode_id;
                        if (icc_reason_code_id != null)
                        {
                            tvReasonCode.Visibility = ViewStates.Visible;
                            tvReasonCode.Text = GetReasonCodeText((int)icc_reason_code_id);
                        }
                        else
                            tvReasonCode.Text = string.Empty;

                        hasReasonCode = icc_reason_code_id != null ? true : false;
                        // Records with unit BUN show the unit as CYL; every other unit is shown as
                        // stored.
                        if (items.FirstOrDefault().uom == "BUN")
                            tvIccUOM.Text = "CYL";
                        else
                            tvIccUOM.Text = items.FirstOrDefault().uom;
                        hasUOM = !string.IsNullOrEmpty(tvIccUOM.Text) ? true : false;

                        // Shown as actual/planned, each summed over all records of the material.
                        // Quantities are strings converted to float, so actuals of 1 and 2 against
                        // a planned 3 show 3/3.
                        tvIccQty.Text = $"{(items.Sum(s => Convert.ToSingle(s.quantityActual)))}/{(items.Sum(s => Convert.ToSingle(s.quantityPlanned)))}";
                        tvIccQty.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                        tvIccQty.Typeface = customFontTypeMed;
                        // The description weight depends on which of UOM and reason code are
                        // present. When both are present, no branch runs and the inflated layout's
                        // own weights stay.
                        if (!hasUOM && !hasReasonCode)
                            SetLayoutWeight(8.5, tvMaterialDesc, tvIccUOM, tvReasonCode);
                        else if (!hasReasonCode && hasUOM)
                            SetLayoutWeight(7.3, tvMaterialDesc, tvIccUOM, tvReasonCode);
                        else if (hasReasonCode && !hasUOM)
                            SetLayoutWeight(7.0, tvMaterialDesc, tvIccUOM, tvReasonCode);
                        // Toggles the barcode panel between Gone and Visible and rebuilds the
                        // barcode list each time the panel opens. It uses the items captured when
                        // the row was drawn.
                        btnShowBarcodes.Click += (object s, EventArgs evArgs) =>
                        {
                            if (LL_Barcode.Visibility == ViewStates.Gone)
                            {
                                btnShowBarcodes.SetImageResource(Resource.Drawable.arrow_down);
                                LL_Barcode.Visibility = ViewStates.Visible;
                                LoadMaterialBarcodes(items, LL_Barcode, TripDeliveryController.IsImpress && (items.Sum(x => Convert.ToSingle(x.quantityActual)) > items.Sum(x => Convert.ToSingle(x.quantityPlanned))));
                            }
                            else
                            {
                                btnShowBarcodes.SetImageResource(Resource.Drawable.arrow_forward);
                                LL_Barcode.Visibility = ViewStates.Gone;
                            }
                        };
                    }
                    // Shows the whole description in a popup only when its last line is
                    // ellipsized, so taps on fully visible text do nothing.
                    tvMaterialDesc.Click += (sender, args) =>
                    {
                        var completeText = tvMaterialDesc.Layout.GetEllipsisCount(tvMaterialDesc.LineCount - 1);
                        if (completeText > 0)
                        {
                            context.ShowPopupOk(tvMaterialDesc.Text);
                        }
                    };
                    // Highlights and selects the row of the last scanned material, and clears the
                    // activity's copy of that number. The position stored is childPosition plus
                    // one, and ICC_View_Click uses it as a child index of iccParent.
                    if (!string.IsNullOrEmpty(lastAddedBarcodeMaterialNumber) && lastAddedBarcodeMaterialNumber.Equals(material_number))
                    {
                        context.lastAddedBarcodeMaterialNumber = string.Empty;
                        convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                        PrevICCChildPos = childPosition + 1;
                        if (ICC.Count > 0)
                            selectedICCmaterial = (string)GetChild(groupPosition, childPosition);
                    }
                    // Any last-scanned material, matched or not, cancels first-row auto-selection.
                    if (!string.IsNullOrEmpty(lastAddedBarcodeMaterialNumber))
                        isFirstItem = false;
                    // Highlights and selects whichever group 0 row is drawn first after a load,
                    // then clears the flag so later rows are left alone.
                    if (isFirstItem)
                    {
                        selectedICCmaterial = string.Empty;
                        convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                        PrevICCChildPos = 1;
                        if (string.IsNullOrEmpty(selectedICCmaterial) && ICC.Count > 0)
                            selectedICCmaterial = (string)GetChild(groupPosition, childPosition);
                        isFirstItem = false;
                    }
                }

                if (groupPosition == 1)
                {
                    string material_type = string.Empty;
                    var reason_code_text = string.Empty;
                    convertView = View.Inflate(context, Resource.Layout.TripDeliveryNiccList, null);
                    TextView tvMaterialNum = convertView.FindViewById<TextView>(Resource.Id.tvNiccMaterialNum);
                    TextView tvMaterialDesc = convertView.FindViewById<TextView>(Resource.Id.tvNiccMaterialDesc);
                    var buttonMinus = convertView.FindViewById<Button>(Resource.Id.button_minus);
                    var buttonPlus = convertView.FindViewById<Button>(Resource.Id.button_plus);
                    buttonMinus.Typeface = customFontTypeMed;
                    buttonPlus.Typeface = customFontTypeMed;
                    var tvActualQty = convertView.FindViewById<EditText>(Resource.Id.tv_actualQty);
                    TextView tvPlannedQty = convertView.FindViewById<TextView>(Resource.Id.tvNiccQty);
                    TextView tvUOM = convertView.FindViewById<TextView>(Resource.Id.tvNiccUOM);
                    TextView tvReasonCode = convertView.FindViewById<TextView>(Resource.Id.tvNiccReasonCode);
                    var swConfirmation = convertView.FindViewById<Switch>(Resource.Id.swToggle);
                    var ibtnBatchItem = convertView.FindViewById<ImageButton>(Resource.Id.btn_ibtnBatchItems);
                    ibtnBatchItem.Visibility = ViewStates.Invisible;
                    tvActualQty.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                    // Empty group 1 shows one placeholder row with the no-items text and hides
                    // every quantity control. The handlers below are still attached, but only to
                    // hidden controls.
                    if (NICC.Count == 0)
                    {
                        tvMaterialDesc.Visibility = ViewStates.Gone;
                        ((LinearLayout)tvMaterialNum.Parent).LayoutParameters
                                    = new LinearLayout.LayoutParams(
                                                             ViewGroup.LayoutParams.WrapContent,
                                                             ViewGroup.LayoutParams.WrapContent);

                        tvMaterialNum.SetText(Resource.String.label_No_NICC_Items, TextView.BufferType.Normal);
                        LinearLayout.LayoutParams tvParam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 15);
                        tvMaterialNum.SetTextSize(Android.Util.ComplexUnitType.Dip, 15f);
                        tvParam.SetMargins(5, 25, 0, 0);
                        tvMaterialNum.LayoutParameters = tvParam;
                        buttonMinus.Visibility = ViewStates.Invisible;
                        buttonPlus.Visibility = ViewStates.Invisible;
                        tvActualQty.Visibility = ViewStates.Invisible;
                        tvPlannedQty.Text = string.Empty;
                        tvUOM.Text = string.Empty;
                        tvReasonCode.Text = string.Empty;
                        swConfirmation.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        material_number = (string)GetChild(groupPosition, childPosition);
                        // A deferred query that re-runs for each Sum and FirstOrDefault below. It
                        // covers all group 1 records of this material in the current direction.
                        var niccItems = lstDeliveryProcessingData.Where(s => s.material_number == material_number && (s.material_type == "n" || s.material_type == "h" || s.material_type == "c") && s.is_return == isReturn);
                        material_type = niccItems.Where(s => s.material_number == material_number).Select(s => s.material_type).FirstOrDefault();
                        tvMaterialNum.Text = niccItems.FirstOrDefault(s => s.material_number == material_number).material_number;
                        tvMaterialDesc.Text = niccItems.FirstOrDefault(s => s.material_number == material_number).material_description;
                        convertView.Click += ConvertView_Click;
                        tvPlannedQty.Text = Convert.ToString(niccItems.Sum(s => Convert.ToSingle(s.quantityPlanned)));
                        var actualQty = niccItems.Sum(s => Convert.ToSingle(s.quantityActual));
                        // The confirmation state of the first record stands for the whole
                        // material.
                        var confirmationStayus = niccItems.Select(s => s.isConfirmed).FirstOrDefault();
                        // For an unconfirmed delivery material with nothing counted yet, the field
                        // is prefilled with the planned sum and saved as the actual. For example,
                        // planned 4 with actual 0 shows 4 and stores 4.
                        if (isReturn == 0 && actualQty == 0 && !confirmationStayus)
                        {
                            tvActualQty.Text = tvPlannedQty.Text;
                            CreateOrUpdateDeliveryProcessingData(tvMaterialNum.Text, tvMaterialDesc.Text, tvActualQty.Text, isReturn, material_type);
                        }
                        else
                        {
                            // Materials whose planned item is marked as manually entered get the
                            // same prefill while unconfirmed, even in return mode or with a
                            // non-zero actual. A null flag falls through to showing the actual
                            // sum.
                            var manual = TripDelivery.DeliveryItemPlanned.Where(s => s.material_number == material_number && s.is_return == isReturn).Select(s => s.is_manually_entered).FirstOrDefault();
                            if (manual != null && manual == 1)
                            {
                                if (!confirmationStayus)
                                {
                                    tvActualQty.Text = tvPlannedQty.Text;
                                    CreateOrUpdateDeliveryProcessingData(tvMaterialNum.Text, tvMaterialDesc.Text, tvActualQty.Text, isReturn, material_type);
                                }
                                else
                                    tvActualQty.Text = actualQty.ToString();
                            }
                            else
                                tvActualQty.Text = actualQty.ToString();
                        }
                        tvUOM.Text = niccItems.Select(s => s.uom).FirstOrDefault();
                        int? nicc_reason_code_id = null;
                        // A reason code only appears here for return records whose code is not -1.
                        nicc_reason_code_id = niccItems.FirstOrDefault(s => s.is_return == 1 && (s.reasoncode_id != -1))?.reasoncode_id;
                        if (nicc_reason_code_id != null)
                        {
                            // Prefers the code of a record that has an actual item, meaning
                            // actualitemId is not -1. FirstOrDefault returns 0 when there is none,
                            // and 0 then falls back to the record whose actualitemId is -1.
                            int niccReasonCodeID = niccItems.Where(x => x.material_number.ToUpper() == material_number && x.actualitemId != -1).Select(s => s.reasoncode_id).FirstOrDefault();
                            int niccReasonCodeIDUnknown = niccItems.Where(x => x.material_number.ToUpper() == material_number && x.actualitemId == -1).Select(s => s.reasoncode_id).FirstOrDefault();
                            SetReasonCode(tvReasonCode,
                                        niccReasonCodeID == 0 ? niccReasonCodeIDUnknown : niccReasonCodeID);
                            reason_code_text = tvReasonCode.Text;
                            // Opens the reason code dialog for this material under the tag
                            // DifotNDialog, replacing any dialog with that tag. IsFragmentShown
                            // blocks opening it a second time.
                            tvReasonCode.Click += (sender, args) =>
                            {
                                if (!string.IsNullOrEmpty(tvReasonCode.Text) && !IsFragmentShown)
                                {
                                    IsFragmentShown = true;
                                    FragmentTransaction fragTransaction = context.FragmentManager.BeginTransaction();
                                    Android.App.Fragment prev = context.FragmentManager.FindFragmentByTag("DifotNDialog");
                                    if (prev != null)
                                    {
                                        fragTransaction.Remove(prev);
                                    }
                                    fragTransaction.AddToBackStack("DifotNDialog");
                                    reasonTripDialog dialog = new reasonTripDialog();
                                    dialog.NewInstance(this, tvMaterialNum.Text, string.Empty, context);
                                    dialog.Cancelable = false;
                                    dialog.Show(fragTransaction, "DifotNDialog");
                                }
                            };
                        }
                        //NICC is only for deliveiries. Batch is not applicable.
                        if (isReturn == 0)
                        {
                            // Asks the activity which materials are batch managed. The returned
                            // dictionary sets the batch button's visibility and replaces
                            // batchManagedNICCItems.
                            var batchItems = context.GetNiccBatchItems(isReturn, niccItems, batchManagedNICCItems);
                            ibtnBatchItem.Visibility = Convert.ToBoolean(batchItems["IsBatchItem"]) ? ViewStates.Visible : ViewStates.Invisible;
                            batchManagedNICCItems = batchItems["BatchManagedNICCItems"] as List<string>;
                        }

                        // Confirmed materials lock the quantity field. Checked is set before the
                        // CheckedChange handler is attached further down, so setting it here does
                        // not start a confirmation.
                        if (confirmationStayus)
                        {
                            tvActualQty.Enabled = false;
                            swConfirmation.Checked = true;
                        }
                        else
                        {
                            tvActualQty.Enabled = true;
                            swConfirmation.Checked = false;
                        }

                        material_type = niccItems.Select(s => s.material_type).FirstOrDefault();
                        // Despite their names, isUOM_empty and isReasonCode_empty are true when
                        // the text is present, and isBatchItemVisible is true unless the button is
                        // Invisible. The chain picks the material column weight from these three;
                        // when all three are true, no branch runs.
                        var isUOM_empty = string.IsNullOrEmpty(tvUOM.Text) ? false : true;
                        var isReasonCode_empty = string.IsNullOrEmpty(tvReasonCode.Text) ? false : true;
                        var isBatchItemVisible = ibtnBatchItem.Visibility == ViewStates.Invisible ? false : true;
                        var niccMaterialTypeLayout = (LinearLayout)tvMaterialNum.Parent;
                        if (!isUOM_empty && !isReasonCode_empty && !isBatchItemVisible)
                            SetNICCLayoutWeight(8.7, niccMaterialTypeLayout, tvMaterialNum, tvMaterialDesc, ibtnBatchItem, tvUOM, tvReasonCode);
                        else if (!isUOM_empty && !isReasonCode_empty && isBatchItemVisible)
                            SetNICCLayoutWeight(7.7, niccMaterialTypeLayout, tvMaterialNum, tvMaterialDesc, ibtnBatchItem, tvUOM, tvReasonCode);
                        else if (!isUOM_empty && isReasonCode_empty && !isBatchItemVisible)
                            SetNICCLayoutWeight(7.2, niccMaterialTypeLayout, tvMaterialNum, tvMaterialDesc, ibtnBatchItem, tvUOM, tvReasonCode);
                        else if(!isUOM_empty && isReasonCode_empty && isBatchItemVisible)
                            SetNICCLayoutWeight(6.2, niccMaterialTypeLayout, tvMaterialNum, tvMaterialDesc, ibtnBatchItem, tvUOM, tvReasonCode);
                        else if (isUOM_empty && !isReasonCode_empty && !isBatchItemVisible)
                            SetNICCLayoutWeight(7.5, niccMaterialTypeLayout, tvMaterialNum, tvMaterialDesc, ibtnBatchItem, tvUOM, tvReasonCode);
                        else if (isUOM_empty && !isReasonCode_empty && isBatchItemVisible)
                            SetNICCLayoutWeight(6.5, niccMaterialTypeLayout, tvMaterialNum, tvMaterialDesc, ibtnBatchItem, tvUOM, tvReasonCode);
                        else if (isUOM_empty && isReasonCode_empty && !isBatchItemVisible)
                            SetNICCLayoutWeight(6.0, niccMaterialTypeLayout, tvMaterialNum, tvMaterialDesc, ibtnBatchItem, tvUOM, tvReasonCode);
                    }
                    // Runs on both checking and unchecking. Text that is not a number, or is above
                    // 99999, leaves the switch off. Otherwise the row values go to the activity,
                    // and the returned DTO replaces the records and delivery and chooses the
                    // follow-up steps before the redraw.
                    swConfirmation.CheckedChange += async (object sender, CheckedChangeEventArgs args) =>
                        {
                            float enteredQty;
                            if (!float.TryParse(tvActualQty.Text, out enteredQty))
                            {
                                // Setting Checked to false enters this handler once more; the text
                                // still fails to parse, so it stops here again.
                                swConfirmation.Checked = false;
                                return;
                            }
                            if (enteredQty > 99999)
                            {
                                context.ShowPopupOk(context.GetString(Resource.String.label_max_digit_error));
                                tvActualQty.Text = prevActualVal;
                                swConfirmation.Checked = false;
                                return;
                            }
                            var objData = GetTripDeliveryProcessingDto(swConfirmation.Checked, tvActualQty.Text, tvMaterialNum.Text, tvMaterialDesc.Text, material_type, isReturn, reason_code_text, tvUOM.Text, tvPlannedQty.Text);
                            var objDto = await context.OnConfirmCheckChanged(objData);
                            lstDeliveryProcessingData = objDto.lstDeliveryProcessingData;
                            TripDelivery = objDto.TripDelivery;
                            tvActualQty.Enabled = objDto.QuantityEnabled;
                            if (objDto.SetData)
                                setData(objDto.ActualQuantity, isReturn, objDto.PreviousQuantity, objDto.IsBatchManaged);
                            if (objDto.SetToggleSwitch)
                                SetToggleBtnToFalse(tvMaterialNum, swConfirmation);
                            if (objDto.IsBatchItem)
                                ibtnBatchItem.Visibility = ViewStates.Invisible;
                            // After a deletion, the group 1 actual total is taken from the DTO's
                            // total for the current direction.
                            if (objDto.DeleteActualItem)
                                this.niccActTotalCount = isReturn == 0 ? objDto.NiccActualTotalCount : objDto.NiccReturnActualTotalCount;
                            NotifyDataSetChanged();
                        };
                    tvMaterialDesc.Click += (sender, args) =>
                    {
                        int cnt = tvMaterialDesc.LineCount;
                        var completeText = tvMaterialDesc.Layout.GetEllipsisCount(cnt - 1);
                        if (completeText > 0)
                        {
                            var text = new StringBuilder();
                            text.Append(tvMaterialDesc.Text);
                            text.AppendLine();
                            text.AppendLine();
                            text.AppendLine($"UOM : {tvUOM.Text}");
                            context.ShowPopupOk(text.ToString());
                        }
                    };

                    // Opens the activity's batch details for this material. For the placeholder
                    // row, material_number is empty.
                    ibtnBatchItem.Click += async (a, b) =>
                    {
                        await context.OnBatchItemDetailsClick(material_number);
                    };

                    // Adds 1 only while the switch is off and the field is not empty. A result
                    // above 99999 is undone with a popup and nothing is saved; for example, 99999
                    // becomes 100000, fails the check and goes back to 99999.
                    buttonPlus.Click += (a, b) =>
                    {
                        if (!swConfirmation.Checked)
                        {
                            if (tvActualQty.Text != string.Empty)
                            {
                                tvActualQty.Text = (Convert.ToSingle(tvActualQty.Text) + 1).ToString();
                                if (Convert.ToSingle(tvActualQty.Text) > 99999)
                                {
                                    context.ShowPopupOk(context.GetString(Resource.String.label_max_digit_error));
                                    tvActualQty.Text = (Convert.ToSingle(tvActualQty.Text) - 1).ToString();
                                    return;
                                }
                                CreateOrUpdateDeliveryProcessingData(tvMaterialNum.Text, tvMaterialDesc.Text, tvActualQty.Text, isReturn, material_type);
                            }
                        }
                    };
                    // Subtracts 1 only when the value is at least 1, so it never goes below 0. For
                    // example, 0.5 stays 0.5 while 1.5 becomes 0.5.
                    buttonMinus.Click += (sender, args) =>
                    {
                        if (!swConfirmation.Checked)
                        {
                            if (tvActualQty.Text != string.Empty)
                            {
                                float iValue = Convert.ToSingle(tvActualQty.Text);
                                if (iValue >= 1)
                                {
                                    tvActualQty.Text = (iValue - 1).ToString();
                                    CreateOrUpdateDeliveryProcessingData(tvMaterialNum.Text, tvMaterialDesc.Text, tvActualQty.Text, isReturn, material_type);
                                }
                            }
                        }
                    };
                    // Opens the keyboard for the field, passing false as the last argument for
                    // material type 1 and true for any other type. A 0 is cleared so typing
                    // replaces it, the caret moves to the end, and the text before editing is kept
                    // in prevActualVal.
                    tvActualQty.Click += async (sender, args) =>
                    {
                        var materialType = await context.GetMaterialType(tvMaterialNum.Text.ToString());
                        tvActualQty.FocusableInTouchMode = true;
                        tvActualQty.RequestFocusFromTouch();
                        var iscrsIccMaterial = materialType == 1 ? false : true;
                        LNGUIManager.Instance.ShowSoftKeyboard(tvActualQty, true, iscrsIccMaterial);
                        if (tvActualQty.Text == "0")
                        {
                            tvActualQty.Text = string.Empty;
                        }

                        tvActualQty.SetSelection(tvActualQty.Text.Length);
                        prevActualVal = tvActualQty.Text;
                    };

                    // Runs when the keyboard's action key is pressed. The keyboard is hidden
                    // before any validation, so it closes even when the value is rejected.
                    tvActualQty.EditorAction += (sender, args) =>
                        {
                            var imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                            imm.HideSoftInputFromWindow(tvActualQty.WindowToken, 0);
                            // Same 99999 limit as the switch and the plus button. Empty or
                            // non-numeric text is not saved.
                            float enteredQty;
                            if (!float.TryParse(tvActualQty.Text, out enteredQty))
                                return;
                            if (enteredQty > 99999)
                            {
                                context.ShowPopupOk(context.GetString(Resource.String.label_max_digit_error));
                                tvActualQty.Text = prevActualVal;
                                return;
                            }
                            CreateOrUpdateDeliveryProcessingData(tvMaterialNum.Text, tvMaterialDesc.Text, tvActualQty.Text, isReturn, material_type);
                        };
                    // Drops focus from whatever view held it while the row was being built.
                    var view = context.CurrentFocus;
                    view?.ClearFocus();
                }
                if (groupPosition == 2)
                {
                    // Group 2 reuses the group 0 row layout and its view ids.
                    convertView = View.Inflate(context, Resource.Layout.TripDeliveryIccList, null);
                    TextView tvMaterialNum = convertView.FindViewById<TextView>(Resource.Id.tvIccMaterialNum);
                    TextView tvMaterialDesc = convertView.FindViewById<TextView>(Resource.Id.tvIccMaterialDesc);
                    TextView tvServiceTripQty = convertView.FindViewById<TextView>(Resource.Id.tvIccQty);
                    TextView tvIccUOM = convertView.FindViewById<TextView>(Resource.Id.tvIccUOM);
                    TextView tvReasonCode = convertView.FindViewById<TextView>(Resource.Id.tvIccReasonCode);
                    ImageButton btnShowBarcodes = convertView.FindViewById<ImageButton>(Resource.Id.btn_showBarcode);
                    bool hasServiceReasonCode = false;
                    bool hasServiceUOM = false;
                    if (SERVICE.Count == 0)
                    {
                        tvMaterialNum.SetText(Resource.String.txt_service_nothing_found, TextView.BufferType.Normal);
                        LinearLayout.LayoutParams tvMaterialNumLayoutServices = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 15);
                        tvMaterialNumLayoutServices.SetMargins(5, 0, 0, 0);
                        tvMaterialNum.LayoutParameters = tvMaterialNumLayoutServices;
                        tvMaterialDesc.Text = string.Empty;
                        tvServiceTripQty.Text = string.Empty;
                        tvIccUOM.Text = string.Empty;
                    }
                    else
                    {
                        material_number = (string)GetChild(groupPosition, childPosition);
                        serviceParent = parent;
                        convertView.Click += Service_View_Click;
                        List<TripDeliveryProcessingData> items = lstDeliveryProcessingData.Where(s => s.material_number == material_number && s.material_type == "s" && s.is_return == isReturn).OrderByDescending(x => x.time_stamp).ToList();
                        // Questionnaire materials hide the barcode button; items[0] is the newest
                        // record.
                        if(items[0].isquestionnaire)
                        {
                            btnShowBarcodes.Visibility = ViewStates.Invisible;
                        }
                        LinearLayout LL_Barcode = convertView.FindViewById(Resource.Id.LL_Barcode) as LinearLayout;
                        if (bEditMode)
                        {
                            LL_Barcode.Visibility = ViewStates.Visible;
                            // Group 2 passes false, so its barcodes are never marked red for
                            // over-delivery.
                            LoadMaterialBarcodes(items, LL_Barcode, false);
                            // Unlike group 0, group 2 shows the complaint button in return mode
                            // whatever the backend, and it leaves the batch and info buttons
                            // unchanged.
                            if (isReturn == 1)
                            {
                                context.btnComplaint.Visibility = ViewStates.Visible;
                            }

                            context.btnDelete.Visibility = ViewStates.Visible;
                            context.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_action_cancel_edit);
                        }
                        else
                        {
                            context.btnDelete.Visibility = ViewStates.Invisible;
                            context.btnComplaint.Visibility = ViewStates.Invisible;
                            context.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_open_drawer);
                        }
                        tvMaterialNum.Text = items.FirstOrDefault().material_number;
                        tvMaterialDesc.Text = items.FirstOrDefault().material_description;

                        if (IsSapSyncronisedDelivery)
                        {
                            // Unlike group 0, an actual sum above planned does not turn the number
                            // red here.
                            if (tvMaterialNum.Text.Equals("UNKNOWN") || (items.FirstOrDefault().quantityPlanned == 0.0f))
                            {
                                tvMaterialNum.SetTextColor(Color.Red);
                            }
                        }

                        int? service_reason_code_id = null;
                        service_reason_code_id = items.FirstOrDefault(s => s.is_return == 1 && (s.reasoncode_id != -1))?.reasoncode_id;
                        if (service_reason_code_id != null)
                        {
                            tvReasonCode.Visibility = ViewStates.Visible;
                            tvReasonCode.Text = GetReasonCodeText((int)service_reason_code_id);
                        }
                        else
                            tvReasonCode.Text = string.Empty;

                        hasServiceReasonCode = service_reason_code_id != null ? true : false;
                        tvIccUOM.Text = items.FirstOrDefault().uom;
                        hasServiceUOM = string.IsNullOrEmpty(tvIccUOM.Text) ? false : true;

                        tvServiceTripQty.Text = $"{items.Sum(s => Convert.ToSingle(s.quantityActual))}/{items.Sum(s => Convert.ToSingle(s.quantityPlanned))}";
                        tvServiceTripQty.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                        tvServiceTripQty.Typeface = customFontTypeMed;
                        if (!hasServiceUOM && !hasServiceReasonCode)
                            SetLayoutWeight(8.5, tvMaterialDesc, tvIccUOM, tvReasonCode);
                        else if (!hasServiceReasonCode && hasServiceUOM)
                            SetLayoutWeight(7.3, tvMaterialDesc, tvIccUOM, tvReasonCode);
                        else if (hasServiceReasonCode && !hasServiceUOM)
                            SetLayoutWeight(7.0, tvMaterialDesc, tvIccUOM, tvReasonCode);
                        btnShowBarcodes.Click += (object s, EventArgs evArgs) =>
                        {
                            if (LL_Barcode.Visibility == ViewStates.Gone)
                            {
                                btnShowBarcodes.SetImageResource(Resource.Drawable.arrow_down);
                                LL_Barcode.Visibility = ViewStates.Visible;
                                LoadMaterialBarcodes(items, LL_Barcode, false);
                            }
                            else
                            {
                                btnShowBarcodes.SetImageResource(Resource.Drawable.arrow_forward);
                                LL_Barcode.Visibility = ViewStates.Gone;
                            }

                        };
                    }
                    tvMaterialDesc.Click += (sender, args) =>
                    {
                        var completeText = tvMaterialDesc.Layout.GetEllipsisCount(tvMaterialDesc.LineCount - 1);
                        if (completeText > 0)
                        {
                            context.ShowPopupOk(tvMaterialDesc.Text);
                        }
                    };
                    // For the last scanned group 2 material, highlights and selects the row and
                    // takes the description from its first matching record. The shifted position
                    // is stored in PrevICCChildPos.
                    if (!string.IsNullOrEmpty(lastAddedConcentratorBarcodeMaterialNumber) && lastAddedConcentratorBarcodeMaterialNumber.Equals(material_number))
                    {
                        context.lastAddedConcentratorBarcodeMaterialNumber = string.Empty;
                        convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                        PrevICCChildPos = childPosition + 1;
                        if (SERVICE.Count > 0)
                        {
                            selectedServicematerial = (string)GetChild(groupPosition, childPosition);
                            var obj = lstDeliveryProcessingData.FirstOrDefault(s => s.material_number == selectedServicematerial && s.material_type == "s" && s.is_return == isReturn);
                            selectedServicematerialDesc = obj != null ? obj.material_description : string.Empty;
                        }

                    }
                    if (!string.IsNullOrEmpty(lastAddedConcentratorBarcodeMaterialNumber))
                        isFirstItem = false;
                    // Same first-row selection as group 0, plus the description. Because
                    // isFirstItem is shared, this only runs if no group 0 row consumed the flag
                    // first.
                    if (isFirstItem)
                    {
                        selectedServicematerial = string.Empty;
                        selectedServicematerialDesc = string.Empty;
                        convertView.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                        PrevICCChildPos = 1;
                        if (string.IsNullOrEmpty(selectedServicematerial) && SERVICE.Count > 0)
                        {
                            selectedServicematerial = (string)GetChild(groupPosition, childPosition);
                            var obj = lstDeliveryProcessingData.FirstOrDefault(s => s.material_number == selectedServicematerial && s.material_type == "s" && s.is_return == isReturn);
                            selectedServicematerialDesc = obj != null ? obj.material_description : string.Empty;
                        }
                        isFirstItem = false;
                    }
                }
                convertView.Invalidate();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            // After an exception this is the row built so far, or the convertView passed in if
            // nothing was inflated yet.
            return convertView;
        }

        /// <summary>
        /// Handles a tap on a group 2 row. It records the material and description on the activity
        /// and the adapter, greys the header area of the previously picked row found by child
        /// index, and remembers this row's index in serviceParent.
        /// </summary>
        private void Service_View_Click(object sender, EventArgs e)
        {
            LinearLayout picked = (LinearLayout)sender;
            picked.Selected = true;
            picked.SetBackgroundColor(Color.ParseColor("#BFE4F3"));
            LinearLayout headerLinearLayout = picked.FindViewById<LinearLayout>(Resource.Id.listHeaderLayout);
            context.SelectedServiceMatNum = picked.FindViewById<TextView>(Resource.Id.tvIccMaterialNum).Text;
            context.selectedServicematerialDesc = picked.FindViewById<TextView>(Resource.Id.tvIccMaterialDesc).Text;
            if (PrevServiceChildPos != -1)
            {
                var prevSelected = serviceParent.GetChildAt(PrevServiceChildPos);
                // GetChildAt returns null when the index is past the current children, and the ?.
                // then skips the colour change.
                prevSelected?.FindViewById<LinearLayout>(Resource.Id.listHeaderLayout).SetBackgroundColor(CommonBase.ColorCodes.Grey);
            }
            if (!string.IsNullOrEmpty(context.SelectedServiceMatNum))
            {
                headerLinearLayout.SetBackgroundColor(CommonBase.ColorCodes.LighBlue);
                selectedServicematerial = context.SelectedServiceMatNum;
                selectedServicematerialDesc = string.IsNullOrEmpty(context.selectedServicematerialDesc) ? string.Empty : context.selectedServicematerialDesc;
            }
            else
            {
                selectedServicematerial = string.Empty;
                selectedServicematerialDesc = string.IsNullOrEmpty(context.selectedServicematerialDesc) ? string.Empty : context.selectedServicematerialDesc;
                headerLinearLayout.SetBackgroundColor(CommonBase.ColorCodes.Grey);
            }
            if (serviceParent != null)
                PrevServiceChildPos = serviceParent.IndexOfChild(picked);
        }

        /// <summary>
        /// Hides an empty UOM, an empty reason code and an invisible batch button, then gives the
        /// material column the given weight, split 60/40 between number and description; 8.7 gives
        /// 5.22 and 3.48. The hidden views share the same params, but Gone views take no space.
        /// </summary>
        private void SetNICCLayoutWeight(double weight, LinearLayout LL_Parent, TextView tvMaterialNum, TextView tvMaterialDesc, ImageButton ibtnBatchItem, TextView tvUOM, TextView tvReasonCode)
        {
            LinearLayout.LayoutParams tvParam = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent);
            tvParam.Weight = 0;
            SetUOMLayout(tvUOM, tvParam);
            SetRCLayout(tvReasonCode, tvParam);
            SetBatchLayout(ibtnBatchItem, tvParam);
            tvParam.Weight = Convert.ToSingle(weight);
            LL_Parent.LayoutParameters = tvParam;
            // Heights of 22 and 18 and the left margin of 20 are raw pixels, as LayoutParams takes
            // them.
            LinearLayout.LayoutParams tvMaterialNumParam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 22);
            tvMaterialNumParam.Weight = Convert.ToSingle(weight * 0.6);
            tvMaterialNumParam.SetMargins(20, 0, 0, 0);
            tvMaterialNum.LayoutParameters = tvMaterialNumParam;
            LinearLayout.LayoutParams tvMaterialDescParam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 18);
            tvMaterialDescParam.SetMargins(20, 2, 0, 0);
            tvMaterialDescParam.Weight = Convert.ToSingle(weight * 0.4);
            tvMaterialDesc.LayoutParameters = tvMaterialDescParam;

        }
        /// <summary>
        /// An Invisible view still takes space, while a Gone one frees it for the weighted columns.
        /// The weight reset leaves the shared params at 0 for the caller.
        /// </summary>
        private void SetBatchLayout(ImageButton ibtnBatchItem, LinearLayout.LayoutParams tvParam)
        {
            tvParam.Weight = 0;
            if (ibtnBatchItem.Visibility == ViewStates.Invisible)
                ibtnBatchItem.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Only an empty UOM is hidden; a filled one keeps the params it was inflated with.
        /// </summary>
        private void SetUOMLayout(TextView tvUOM, LinearLayout.LayoutParams tvParam)
        {
            tvParam.Weight = 0;
            if (string.IsNullOrEmpty(tvUOM.Text))
            {
                tvUOM.LayoutParameters = tvParam;
                tvUOM.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Hides the reason code's parent layout rather than the text view itself, so the whole
        /// reason code block stops taking space.
        /// </summary>
        private void SetRCLayout(TextView tvReasonCode, LinearLayout.LayoutParams tvParam)
        {
            tvParam.Weight = 0;
            if (string.IsNullOrEmpty(tvReasonCode.Text))
            {
                View rootView = (LinearLayout)tvReasonCode.Parent;
                rootView.LayoutParameters = tvParam;
                rootView.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Counterpart of SetNICCLayoutWeight for groups 0 and 2. Empty UOM and reason code views
        /// get zero-weight params and are hidden, and the description gets the given weight. The
        /// same params object is changed afterwards, but the hidden views are Gone and take no
        /// space.
        /// </summary>
        private void SetLayoutWeight(double weight, TextView tvMaterialDesc, TextView tvICCUOM, TextView tvReasonCode)
        {
            LinearLayout.LayoutParams tvParam = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent);
            tvParam.Weight = 0;
            if (string.IsNullOrEmpty(tvICCUOM.Text))
            {
                tvICCUOM.LayoutParameters = tvParam;
                tvICCUOM.Visibility = ViewStates.Gone;
            }
            if (string.IsNullOrEmpty(tvReasonCode.Text))
            {
                tvReasonCode.LayoutParameters = tvParam;
                tvReasonCode.Visibility = ViewStates.Gone;
            }
            tvParam.Weight = Convert.ToSingle(weight);
            tvMaterialDesc.LayoutParameters = tvParam;
        }
        private View SetNiccView(int groupPosition, View convertView, string material_number)
        {
            return convertView;
        }
        /// <summary>
        /// Packs one group 1 row's values together with the adapter's current records, delivery and
        /// group 1 actual total, ready for OnConfirmCheckChanged.
        /// </summary>
        private TripDeliveryProcessingDto GetTripDeliveryProcessingDto(bool isConfirmed, string actualQuantity, string materialNumber, string materialDescription, string materialType, int isReturn, string reasonCodeText, string uom, string plannedQty)
        {
            return new TripDeliveryProcessingDto
            {
                IsConfirmed = isConfirmed,
                ActualQuantity = actualQuantity,
                MaterialNumber = materialNumber,
                MaterialDescription = materialDescription,
                MaterialType = materialType,
                Return = isReturn,
                ReasonCodeText = reasonCodeText,
                lstDeliveryProcessingData = lstDeliveryProcessingData,
                TripDelivery = TripDelivery,
                Uom = uom,
                NiccActualTotalCount = niccActTotalCount,
            };
        }
        /// <summary>
        /// Takes the text from the activity's GetReasonCode, not from reasonCodesDictionary as
        /// GetReasonCodeText does.
        /// </summary>
        private void SetReasonCode(TextView tvReasonCode, int id)
        {
            tvReasonCode.Visibility = ViewStates.Visible;
            tvReasonCode.Text = context.GetReasonCode(id);
        }
        #endregion
        #region ICC
        private View SetIccView(int groupPosition, int childPosition, View convertView, ViewGroup parent, string material_number)
        {
            return convertView;
        }

        /// <summary>
        /// Group 0 counterpart of Service_View_Click. It records the tapped material on the
        /// activity and adapter, greys the header area of the row at PrevICCChildPos, highlights
        /// this row unless its number is empty, and stores its index in iccParent.
        /// </summary>
        private void ICC_View_Click(object sender, EventArgs e)
        {
            LinearLayout picked = (LinearLayout)sender;
            picked.Selected = true;
            picked.SetBackgroundColor(Color.ParseColor("#BFE4F3"));
            LinearLayout headerLinearLayout = picked.FindViewById<LinearLayout>(Resource.Id.listHeaderLayout);
            context.SelectedICCMatNum = picked.FindViewById<TextView>(Resource.Id.tvIccMaterialNum).Text;
            if (PrevICCChildPos != -1)
            {
                var prevSelected = iccParent.GetChildAt(PrevICCChildPos);
                prevSelected?.FindViewById<LinearLayout>(Resource.Id.listHeaderLayout).SetBackgroundColor(CommonBase.ColorCodes.Grey);
            }
            if (!string.IsNullOrEmpty(context.SelectedICCMatNum))
            {
                headerLinearLayout.SetBackgroundColor(CommonBase.ColorCodes.LighBlue);
                selectedICCmaterial = context.SelectedICCMatNum;
            }
            else
            {
                selectedICCmaterial = string.Empty;
                headerLinearLayout.SetBackgroundColor(CommonBase.ColorCodes.Grey);
            }
            if (iccParent != null)
                PrevICCChildPos = iccParent.IndexOfChild(picked);
        }
        #endregion
        #region NICC

        /// <summary>
        /// Single selection for group 1 rows, active in return mode only. Tapping another row moves
        /// the highlight, tapping the selected row clears it, and the activity receives the row and
        /// its material number. The complaint button appears on selection unless the backend
        /// setting IsImpress is true, and hides on deselection.
        /// </summary>
        private void ConvertView_Click(object sender, EventArgs e)
        {
            if (isReturn == 1)
            {
                LinearLayout picked = (LinearLayout)sender;
                if (previousSelectd != null)
                {
                    if (picked != previousSelectd)
                    {
                        previousSelectd.Selected = false;
                        previousSelectd.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                        picked.Selected = true;
                        picked.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                        context.selectedNiccLyt = picked;
                        context.SelectedNICCMatNum = picked.FindViewById<TextView>(Resource.Id.tvNiccMaterialNum).Text;
                        previousSelectd = picked;
                        if (!ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                            context.btnComplaint.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        picked.Selected = false;
                        picked.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                        context.selectedNiccLyt = null;
                        context.SelectedNICCMatNum = string.Empty;
                        previousSelectd = null;
                        context.btnComplaint.Visibility = ViewStates.Invisible;
                    }
                }
                else
                {
                    picked.Selected = true;
                    picked.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                    context.selectedNiccLyt = picked;
                    context.SelectedNICCMatNum = picked.FindViewById<TextView>(Resource.Id.tvNiccMaterialNum).Text;
                    previousSelectd = picked;
                    if(!ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                        context.btnComplaint.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Unchecking raises the row's CheckedChange handler again, this time with Checked false,
        /// and the mismatch dialog opens for this material.
        /// </summary>
        private void SetToggleBtnToFalse(TextView tvMaterialNum, Switch swConfirmation)
        {
            swConfirmation.Checked = false;
            context.DisplayMismatchDialog(tvMaterialNum.Text);
        }
        #endregion

        #region IHeader
        /// <summary>
        /// Returns the header title for the group; GetGroupView casts it back to a string.
        /// </summary>
        public override Java.Lang.Object GetGroup(int groupPosition) => listDataHeader[groupPosition];
        public override long GetGroupId(int groupPosition) => groupPosition;

        /// <summary>
        /// Header views are reused, so the confirm-all switch's previous CheckedChange handler is
        /// removed each time the header is redrawn. Checked is set before the new handler is attached, so
        /// that step does not trigger the handler being added on this call.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                string headerTitle = (string)GetGroup(groupPosition);
                // Header views are recycled when offered, unlike child rows, which is why stale
                // switch handlers must be removed.
                convertView = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.TripDeliveryHeader, null));
                tvTripDeliveryHeaderTitle = convertView.FindViewById(Resource.Id.tvTripDeliveryHeaderTitle) as TextView;
                tvTripDeliveryHeaderTitle.Typeface = customFontTypeMed;
                LinearLayout headerLayout = convertView.FindViewById(Resource.Id.listHeaderLayout) as LinearLayout;
                LinearLayout orderLayout = convertView.FindViewById(Resource.Id.llOrder) as LinearLayout;
                var swScndHdrConfirmation = convertView.FindViewById<Switch>(Resource.Id.swToggleSecondHeader);
                var tvMaterialNum = convertView.FindViewById<TextView>(Resource.Id.tvMaterialNum);
                var tvMaterialDesc = convertView.FindViewById<TextView>(Resource.Id.tvMaterialDesc);
                var tvQty = convertView.FindViewById<TextView>(Resource.Id.tvQty);
                tvMaterialNum.Typeface = customFontTypeMed;
                tvMaterialDesc.Typeface = customFontTypeMed;
                tvQty.Typeface = customFontTypeMed;
                swScndHdrConfirmation.Focusable = false;
                orderLayout.Visibility = ViewStates.Gone;
                Color colorOrange = new Color(167, 180, 183);
                Color colorGreen = new Color(228, 236, 238);
                EventHandler<CheckedChangeEventArgs> oldHeaderHandler;
                if (headerSwitchHandlers.TryGetValue(swScndHdrConfirmation, out oldHeaderHandler))
                    swScndHdrConfirmation.CheckedChange -= oldHeaderHandler;
                // The switch shows checked only when no group 1 record in this direction is
                // unconfirmed. That includes having no group 1 records at all.
                var isItemToConfirm = lstDeliveryProcessingData.Where(s => !s.isConfirmed && (s.material_type == "n" || s.material_type == "h" || s.material_type == "c") && s.is_return == isReturn).ToList();
                if (isItemToConfirm.Count != 0)
                {
                    bHeaderChecked = false;
                    swScndHdrConfirmation.Checked = false;
                }
                else
                {
                    bHeaderChecked = true;
                    swScndHdrConfirmation.Checked = true;
                }
                // With no actual items, the activity is told to set status U on the delivery. This
                // runs on every header render.
                if (TripDelivery.DeliveryItemActual.Count == 0)
                {
                    context.UpadateDeliveryStatus("U", TripDelivery.delivery_number);
                }

                // Confirms or unconfirms each group 1 material in turn, awaiting the activity for
                // each one. The Owner string of each result steers the loop: FinishLoop ends the
                // handler without the final redraw, BatchItem opens the batch dialog, ContinueLoop
                // moves to the next material, and SetData and DeleteActualItem adopt the returned
                // records.
                EventHandler<CheckedChangeEventArgs> headerCheckedHandler = async (object sender, CheckedChangeEventArgs args) =>
                {
                    var objData = new TripDeliveryProcessingDto();
                    objData.IsConfirmed = swScndHdrConfirmation.Checked;
                    objData.lstBatchNiccItems = this.batchManagedNICCItems;
                    objData.Return = isReturn;
                    LNGControllerResult objResult = null;
                    TripDeliveryProcessingDto objDto = null;
                    // Distinct group 1 materials in first-appearance order. MaterialCount and the
                    // running 1-based ItemsCount are sent with each call, for example item 2 of 3.
                    List<string> niccItems = lstDeliveryProcessingData.Where(x => (x.material_type == "n" || x.material_type == "h" || x.material_type == "c") && x.is_return == isReturn)
                                              .GroupBy(g => g.material_number).Select(s => s.Key).ToList();
                    objData.MaterialCount = niccItems.Count;
                    int nIncCount = 0;
                    foreach (string s in niccItems)
                    {
                        nIncCount++;
                        objData.MaterialNumber = s;
                        objData.ItemsCount = nIncCount;
                        objData.lstDeliveryProcessingData = lstDeliveryProcessingData;
                        objData.TripDelivery = TripDelivery;
                        objData.IsHeaderChecked = bHeaderChecked;
                        objData.IsBatchItem = bBatchItemsFound;
                        // IsDialogOpen tells the activity whether a batch dialog is already
                        // showing.
                        if (context.FragmentManager.FindFragmentByTag("Batchdialog") != null)
                        {
                            objData.IsDialogOpen = true;
                        }
                        else
                        {
                            objData.IsDialogOpen = false;
                        }
                        objResult = await context.OnHeaderConfirmCheckChanged(objData);
                        if (objResult.Result == LNGControllerResult.ResultCode.Success)
                        {
                            if (objResult.Owner == "FinishLoop")
                            {
                                return;
                            }
                            else if (objResult.Owner == "BatchItem")
                            {
                                objDto = objResult.Data as TripDeliveryProcessingDto;
                                this.ShowBatchFragment(objDto);
                            }
                            else if (objResult.Owner == "ContinueLoop")
                            {
                                continue;
                            }
                            else if (objResult.Owner == "SetData")
                            {
                                objDto = objResult.Data as TripDeliveryProcessingDto;
                                bHeaderChecked = objDto.IsHeaderChecked;
                                lstDeliveryProcessingData = objDto.lstDeliveryProcessingData;
                                TripDelivery = objDto.TripDelivery;
                                // Passing true skips the per-item redraw in delivery mode; the
                                // loop ends with a single NotifyDataSetChanged.
                                setData(objDto.ActualQuantity, isReturn, objDto.PreviousQuantity, true);

                            }
                            else if (objResult.Owner == "DeleteActualItem")
                            {
                                objDto = objResult.Data as TripDeliveryProcessingDto;
                                lstDeliveryProcessingData = objDto.lstDeliveryProcessingData;
                                TripDelivery = objDto.TripDelivery;
                            }
                        }
                        else if (objResult.Result == LNGControllerResult.ResultCode.Mismatch)
                        {
                            // On a mismatch, the dialog is shown for the returned material and the
                            // loop carries on with the next material.
                            if (objResult.Owner == "Mismatch")
                            {
                                objDto = objResult.Data as TripDeliveryProcessingDto;
                                bHeaderChecked = objDto.IsHeaderChecked;
                                context.DisplayMismatchDialog(objDto.MaterialNumber);
                            }
                        }
                        else if (objResult.Result == LNGControllerResult.ResultCode.BatchAll)
                        {
                            // BatchAll replaces the records and redraws at once without ending the
                            // loop.
                            objDto = objResult.Data as TripDeliveryProcessingDto;
                            bHeaderChecked = objDto.IsHeaderChecked;
                            lstDeliveryProcessingData = objDto.lstDeliveryProcessingData;
                            TripDelivery = objDto.TripDelivery;
                            bBatchItemsFound = objData.IsBatchItem;
                            NotifyDataSetChanged();
                        }
                        // After a deletion, the group 1 total is copied from the activity's total
                        // for this direction. objDto holds the latest DTO that any iteration
                        // received.
                        if (objDto.DeleteActualItem)
                            this.niccActTotalCount = isReturn == 0 ? context.niccActTotalCount : context.niccRActTotalCount;
                    }
                    // When batch items were found, the title of the last drawn header is rewritten
                    // with the group 1 totals.
                    if (bBatchItemsFound)
                    {
                        tvTripDeliveryHeaderTitle.Text = headerTitle + $"{niccActTotalCount}" + "/" + $"{niccPlnTotalCount}";
                    }
                    NotifyDataSetChanged();
                };
                // Stored so that the next render of this recycled header removes exactly this
                // handler.
                swScndHdrConfirmation.CheckedChange += headerCheckedHandler;
                headerSwitchHandlers[swScndHdrConfirmation] = headerCheckedHandler;
                // Appends actual/planned for the header's group to the title; for example, actual
                // 3 and planned 5 append 3/5.
                tvTripDeliveryHeaderTitle.Text = headerTitle + $"{(groupPosition == 1 ? niccActTotalCount : (groupPosition == 0) ? iccActTotalCount : serviceActTotalCount)}" + "/" + $"{(groupPosition == 1 ? niccPlnTotalCount : (groupPosition == 0) ? iccPlnTotalCount : servicePlnTotalCount)}";
                // Expanded headers use the first colour and, for group 1 only, show the order
                // layout; collapsed headers use the second colour.
                if (isExpanded)
                {
                    headerLayout.SetBackgroundColor(colorOrange);
                    if (groupPosition == 1)
                    {
                        orderLayout.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        orderLayout.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    headerLayout.SetBackgroundColor(colorGreen);
                }
                // Applies the same toolbar button rules as group 0 rows, on every header render.
                if (bEditMode)
                {
                    if (isReturn == 1 && !ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                    {
                        context.btnComplaint.Visibility = ViewStates.Visible;
                    }

                    context.btnDelete.Visibility = ViewStates.Visible;
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                    {
                        context.btnBatchIcon.Visibility = ViewStates.Visible;
                        context.btnInfo.Visibility = ViewStates.Gone;
                    }
                    context.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_action_cancel_edit);
                }
                else
                {
                    context.btnDelete.Visibility = ViewStates.Invisible;
                    context.btnBatchIcon.Visibility = ViewStates.Gone;
                    context.btnInfo.Visibility = ViewStates.Invisible;
                    context.btnComplaint.Visibility = ViewStates.Invisible;
                    context.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_open_drawer);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            // Clears focus and hides the keyboard even when building the header failed.
            ClearViewFocus(convertView);
            return convertView;

        }

        /// <summary>
        /// Opens the batch dialog for one material, replacing any dialog tagged Batchdialog. Values
        /// are trimmed, and the delivery number is left-padded with zeros to 10 characters, so
        /// 12345 becomes 0000012345.
        /// </summary>
        private void ShowBatchFragment(TripDeliveryProcessingDto objDto)
        {
            bool isReturn = this.isReturn == 1 ? true : false;
            FragmentTransaction fragTransaction = context.FragmentManager.BeginTransaction();
            Android.App.Fragment prev = context.FragmentManager.FindFragmentByTag("Batchdialog");
            if (prev != null)
            {
                fragTransaction.Remove(prev);
            }
            fragTransaction.AddToBackStack("Batchdialog");
            Bundle bundle = new Bundle();
            bundle.PutString("MaterialNumber", objDto.MaterialNumber.Trim());
            bundle.PutString("barcodeEntry", string.Empty);
            bundle.PutString("parentDelivery", "TripDelivery");
            bundle.PutString("MaterialDescription", objDto.MaterialDescription.Trim());
            bundle.PutString("materialQuantity", objDto.ActualQuantity.Trim());
            bundle.PutString("DeliveryNumber", objDto.BatchDeliveryNumber.Trim().PadLeft(10, '0'));
            bundle.PutString("UOM", objDto.Uom.Trim());
            bundle.PutInt("isBarcodeScaned", 0);
            bundle.PutInt("isReturnTabClicked", this.isReturn);
            BatchManagementNICCFragment dialog = BatchManagementNICCFragment.NewInstance(bundle, isReturn, context);
            dialog.Cancelable = false;
            dialog.Show(fragTransaction, "Batchdialog");
        }

        #endregion

        /// <summary>
        /// Every child accepts taps, placeholder rows included.
        /// </summary>
        public override bool IsChildSelectable(int groupPosition, int childPosition) => true;

        /// <summary>
        /// Saves a quantity for a material. Matching records with actualitemId 0 are edited in
        /// memory, and only the first of them gets the new value. When none match, the activity
        /// creates the data and returns a list that replaces lstDeliveryProcessingData.
        /// </summary>
        private void CreateOrUpdateDeliveryProcessingData(string materialNumber, string materialDescription, string quantity, int isReturn, string materialType)
        {
            var lstDataUpdate = lstDeliveryProcessingData
                     .Where(s => s.material_number == materialNumber && s.is_return == isReturn && s.actualitemId == 0)
                     .ToList();
            if (lstDataUpdate.Count == 0)
            {
                this.lstDeliveryProcessingData = context.CreateUpdateDeliveryProcessingData(materialNumber, materialDescription, quantity, isReturn, materialType);
            }
            else
            {
                lstDataUpdate.FirstOrDefault().quantityActual = quantity;
            }
        }
        /// <summary>
        /// Moves the group 1 actual total by the difference; total 10, old 4 and new 6 give 12. It
        /// then recomputes the activity's totals for the direction from TripDelivery's actual items
        /// and rewrites its counter texts as actual/planned. In delivery mode a batch-managed
        /// update skips the redraw; in return mode the list always redraws.
        /// </summary>
        private void setData(string quantity, int isRetrun, float oldQty, bool bIsBatchManaged = false)
        {
            if (isRetrun == 0)
            {
                this.niccActTotalCount = this.niccActTotalCount - oldQty;
                this.niccActTotalCount = this.niccActTotalCount + Convert.ToSingle(quantity);
                context.niccActTotalCount = TripDelivery.DeliveryItemActual.Where(x => (x.material_type == "n" || x.material_type == "h" || x.material_type == "c") && x.is_return == 0).Sum(s => Convert.ToSingle(s.quantity_actual));
                context.actualSupQty = TripDelivery.DeliveryItemActual.Where(x => x.is_return == 0).Sum(s => Convert.ToSingle(s.quantity_actual));
                context.tvSupplyCounter.Text = context.actualSupQty.ToString() + "/" + context.plannedSupQty.ToString();
                context.tvFinalizeCounter.Text = (context.actualSupQty + context.actualRetQty).ToString() + "/" + (context.plannedSupQty + context.plannedRetQty).ToString();
                if (!bIsBatchManaged)
                    NotifyDataSetChanged();
            }
            else
            {
                this.niccActTotalCount = this.niccActTotalCount - oldQty;
                this.niccActTotalCount = this.niccActTotalCount + Convert.ToSingle(quantity);
                context.niccRActTotalCount = TripDelivery.DeliveryItemActual.Where(x => (x.material_type == "n" || x.material_type == "h" || x.material_type == "c") && x.is_return == 1).Sum(s => Convert.ToSingle(s.quantity_actual));
                context.actualRetQty = TripDelivery.DeliveryItemActual.Where(x => x.is_return == 1).Sum(s => Convert.ToSingle(s.quantity_actual));
                context.tvReturnCounter.Text = context.actualRetQty.ToString() + "/" + context.plannedRetQty.ToString();
                context.tvFinalizeCounter.Text = (context.actualSupQty + context.actualRetQty).ToString() + "/" + (context.plannedSupQty + context.plannedRetQty).ToString();
                NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Finds a material among group 0 records in this direction with actualitemId -1 and
        /// returns its position 1-based; an index of 2 returns 3. A missing material gives -1 + 1 =
        /// 0, and other groups return 1.
        /// </summary>
        public int GetLastBarcodeAddedIndex(int groupPosition, string barcode, string materialNumber)
        {
            int index = 0;
            try
            {
                if (groupPosition == 0)
                {
                    index = lstDeliveryProcessingData
                            .Where(x => (x.material_type == "i" || x.material_type == "l") && x.is_return == isReturn && x.actualitemId == -1)
                            .ToList()
                            .FindIndex(x => x.material_number.Equals(materialNumber));
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return index + 1;
        }

        /// <summary>
        /// Loads the layout with the available barcodes.
        /// Rebuilds a new layout with eached barcode inside an inflated element.
        /// </summary>
        /// <param name="barcodes">The array of scanned barcodes for the particular material.</param>
        /// <param name="layout">The layout to add the barcode elements.</param>
        private void LoadMaterialBarcodes(List<TripDeliveryProcessingData> barcodes, LinearLayout layout, bool hasUnplannedItems = false)
        {
            // Clears the layout before adding rows, so reopening a panel never duplicates barcode
            // rows.
            layout.RemoveAllViewsInLayout();
            layout.DescendantFocusability = DescendantFocusability.BeforeDescendants;
            foreach (var item in barcodes)
            {
                // Records without a barcode get no row.
                if (!string.IsNullOrEmpty(item.barcode))
                {
                    View itemView = View.Inflate(this.context, Resource.Layout.delivery_item_barcode_listing, null);
                    LinearLayout viewLayout = itemView.FindViewById<LinearLayout>(Resource.Id.LL_IccBarcodesChild);
                    CheckBox cbSelection = itemView.FindViewById<CheckBox>(Resource.Id.cb_selection);
                    TextView tvBarcode = itemView.FindViewById<TextView>(Resource.Id.tv_barcode_entry);
                    TextView tvActualQty = itemView.FindViewById<TextView>(Resource.Id.tvActQty);
                    tvBarcode.Text = item.barcode;
                    cbSelection.Visibility = this.bEditMode ? ViewStates.Visible : ViewStates.Invisible;

                    // Only the units PAL and BUN get a label; every other unit shows nothing.
                    if (item.uom == "PAL")
                        tvActualQty.Text = "PAL";
                    else if (item.uom == "BUN")
                        tvActualQty.Text = "BUN";
                    else
                        tvActualQty.Text = string.Empty;
                    if (item.is_manual == 1)
                    {
                        ImageButton btnDoubleSpacing = itemView.FindViewById<ImageButton>(Resource.Id.btnDoublescan);
                        btnDoubleSpacing.Visibility = ViewStates.Visible;
                    }

                    // Because | binds tighter than &&, a barcode turns red only on synchronised
                    // deliveries, and then for UNKNOWN materials or when the caller flagged
                    // over-delivery.
                    if (IsSapSyncronisedDelivery && item.material_number.Equals("UNKNOWN") | hasUnplannedItems)
                    {
                        tvBarcode.SetTextColor(Color.Red);
                    }
                    else
                    {
                        tvBarcode.SetTextColor(Color.Black);
                    }
                    // In delivery mode the batch button shows the activity's batch image for
                    // batch-entered barcodes. With the IsIntouch backend setting and a batch
                    // number it is shown too, and both click handlers can end up on the same
                    // button.
                    if (context.IsBatchEnteredbarcode(item.material_number, item.barcode) && this.isReturn == 0)
                    {
                        ImageButton btnView = itemView.FindViewById<ImageButton>(Resource.Id.btnBatch);
                        btnView.Visibility = ViewStates.Visible;
                        btnView.Click += async (sender, args) =>
                        {
                            await context.ShowBatchImage(item.material_number.Trim(), item.barcode);
                        };
                    }
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch)
                    {
                        if (!string.IsNullOrEmpty(item.batch_Number) && this.isReturn == 0)
                        {
                            ImageButton btnView = itemView.FindViewById<ImageButton>(Resource.Id.btnBatch);
                            btnView.Visibility = ViewStates.Visible;
                            btnView.Click += (sender, args) =>
                            {
                                context.ShowPopupOk(context.GetString(Resource.String.label_batch_number) + ": " + item.batch_Number + "\n" + context.GetString(Resource.String.label_qty) + ": 1");
                            };
                        }
                    }
                    // In return mode a reason code label is added, and an id missing from the
                    // dictionary shows an empty label. Tapping it toggles selection in edit mode
                    // and otherwise opens the reason code dialog tagged DifotIReasonCode.
                    if (this.isReturn == 1 && item.reasoncode_id != -1)
                    {
                        TextView tvreasoncode = itemView.FindViewById<TextView>(Resource.Id.tvReasonCode);
                        tvreasoncode.Visibility = ViewStates.Visible;
                        string reasoncode;
                        reasonCodesDictionary.TryGetValue(item.reasoncode_id, out reasoncode);
                        tvreasoncode.Text = string.IsNullOrEmpty(reasoncode) ? string.Empty : reasoncode;
                        tvreasoncode.Click += (sender, args) =>
                        {
                            if (bEditMode)
                                ToggleBarcodeSelection(item.material_number, item.barcode, viewLayout, cbSelection, (item.material_type == "s" && !item.isquestionnaire));
                            else
                            {
                                if (!IsFragmentShown)
                                {
                                    IsFragmentShown = true;
                                    FragmentTransaction fragTransaction = context.FragmentManager.BeginTransaction();
                                    Android.App.Fragment prev = context.FragmentManager.FindFragmentByTag("DifotIReasonCode");
                                    if (prev != null)
                                    {
                                        fragTransaction.Remove(prev);
                                    }
                                    fragTransaction.AddToBackStack("DifotIReasonCode");
                                    reasonTripDialog dialog = new reasonTripDialog();
                                    dialog.NewInstance(this, item.material_number, item.barcode, context);
                                    dialog.Cancelable = false;
                                    dialog.Show(fragTransaction, "DifotIReasonCode");
                                }
                            }

                        };
                    }

                    // A long press outside edit mode switches the whole list into edit mode.
                    if (!this.bEditMode)
                    {
                        itemView.LongClick += (object sender, View.LongClickEventArgs longClickEventArgs) => this.EnableItemSelection();
                    }

                    // isConcentrator is true for type s records that are not questionnaires, which
                    // sends them to the service selection list; all others go to the ICC list. The
                    // toggle does nothing outside edit mode.
                    itemView.Click += (object sender, EventArgs eventArgs) => this.ToggleBarcodeSelection(item.material_number, item.barcode, viewLayout, cbSelection, (item.material_type == "s" && !item.isquestionnaire));
                    layout.AddView(itemView);
                }
            }
        }

        /// <summary>
        /// Enters edit mode once. It clears both selection lists and the group 1 selection, swaps
        /// the home icon, and redraws so that rows open their barcode panels with checkboxes.
        /// Calling it while already in edit mode does nothing.
        /// </summary>
        private void EnableItemSelection()
        {
            if (!this.bEditMode)
            {
                this.bEditMode = true;
                this.SelectionListICCBarcodes.Clear();
                this.SelectionListServiceBarcodes.Clear();
                this.context.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_action_cancel_edit);
                this.previousSelectd = null;
                this.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Selections are stored as barcode,material strings, for example B1,M1. The first tap adds
        /// the entry and marks the row, and a second tap removes it; a repeated barcode and
        /// material pair shares one entry.
        /// </summary>
        private void ToggleBarcodeSelection(string materialNumber, string barcode, LinearLayout viewLayout, CheckBox cbSelection, bool isConcentrator)
        {
            if (this.bEditMode)
            {
                string combo = $"{barcode},{materialNumber}";
                if (isConcentrator)
                {
                    if (this.SelectionListServiceBarcodes.Count != 0 && this.SelectionListServiceBarcodes.Contains(combo))
                    {
                        viewLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                        cbSelection.Checked = false;
                        this.SelectionListServiceBarcodes.Remove(combo);
                    }
                    else
                    {
                        viewLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                        cbSelection.Checked = true;
                        this.SelectionListServiceBarcodes.Add(combo);
                    }
                }
                else
                {
                    if (this.SelectionListICCBarcodes.Count != 0 && this.SelectionListICCBarcodes.Contains(combo))
                    {
                        viewLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                        cbSelection.Checked = false;
                        this.SelectionListICCBarcodes.Remove(combo);
                    }
                    else
                    {
                        viewLayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                        cbSelection.Checked = true;
                        this.SelectionListICCBarcodes.Add(combo);
                    }
                }
            }
        }
        /// <summary>
        /// Sort key that puts materials with no planned item first (0) and planned ones after them
        /// (1). The match ignores is_return, and an exception also gives 0.
        /// </summary>
        int SortByPlannedItem(string materialNumber)
        {
            try
            {
                if (TripDelivery.DeliveryItemPlanned.FirstOrDefault(x => x.material_number == materialNumber) == null)
                {
                    return 0;
                }
                else return 1;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, ex.Message);
                return 0;
            }

        }

        /// <summary>
        /// Sort key that is negative for over-delivered materials and 0 otherwise; the larger the
        /// excess, the more negative the key. For example, planned 2 and actual 5 give -3. Both
        /// sums cover every record of the material in either direction.
        /// </summary>
        float SortByQty(string materialNumber)
        {
            try
            {
                float actualqty = TripDelivery.DeliveryItemActual.Where(x => x.material_number == materialNumber).Sum(y => Convert.ToSingle(y.quantity_actual));
                float plannedqty = TripDelivery.DeliveryItemPlanned.Where(x => x.material_number == materialNumber).Sum(y => Convert.ToSingle(y.quantity));
                if (plannedqty > 0 && actualqty > 0 && actualqty > plannedqty)
                {
                    return (plannedqty - actualqty);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, ex.Message);
                return 0;
            }

        }

        /// <summary>
        /// Looks up a reason text, returning an empty string instead of null for an unknown id.
        /// </summary>
        string GetReasonCodeText(int reasonCodeId)
        {
            string reasoncode;
            reasonCodesDictionary.TryGetValue(reasonCodeId, out reasoncode);
            if (!string.IsNullOrEmpty(reasoncode))
            {
                return reasoncode;
            }
            return string.Empty;
        }

        /// <summary>
        /// Clears whatever view has focus and, when a view was passed, hides the soft keyboard
        /// using that view's window token.
        /// </summary>
        private void ClearViewFocus(View convertView)
        {
            if (context != null)
            {
                var view = context.CurrentFocus;
                if (view != null) //make sure this is not null
                {
                    view.ClearFocus();
                    var mgr = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                    if (convertView != null)
                    {
                        mgr.HideSoftInputFromWindow(convertView.WindowToken, 0);
                    }
                }
            }
        }
    }
}
