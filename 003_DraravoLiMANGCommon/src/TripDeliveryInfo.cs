/*
 * Keeps one process-wide record of the trip delivery in progress: the ids of the current trip,
 * delivery and memo, where the user came from (the IsFrom flags), DIFOT and screen-choice
 * switches, and lists of memos, deliveries, DIFOT items and handling units. Instance creates the
 * single object lazily under a lock, and callers then read and write its properties directly.
 * ClearInfo returns the trip-scoped part to its starting values between trips, while other values,
 * such as the customer, form type, layout and printer flag, carry over until set again.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Sealed with a private constructor, so Instance is the only way to obtain an object.
    /// </summary>
    public sealed class TripDeliveryInfo
    {
        /// <summary>
        /// Trip screens a trip view hands on to after its action.
        /// </summary>
        public enum ScreenCode
        {
            // The trip flow's codes of the screens the memo screens go on to.
            MainTrip = ProcessFlowConstants.actionResultCode.tripPreview,
            /// <summary>
            /// Each member takes the value of an actionResultCode member, so a cast between the two
            /// enums maps, for example, TripSchedule to scheduleTrip; LoadQuantity carries the
            /// value of memoCreate.
            /// </summary>
            TripSchedule = ProcessFlowConstants.actionResultCode.scheduleTrip,
            LoadQuantity = ProcessFlowConstants.actionResultCode.memoCreate,
            MemoReply = ProcessFlowConstants.actionResultCode.memoReply
        }

        // https://msdn.microsoft.com/en-us/library/ff650316.aspx
        private static readonly object Padlock = new object();
        /// <summary>
        /// Created on the first Instance read and never replaced; a new trip starts by calling
        /// ClearInfo on this object, not by creating another.
        /// </summary>
        private static TripDeliveryInfo instance = null;

        /// <summary>
        /// Trip-scoped ids: 0 after construction but -1 after ClearInfo, so a check for "no id"
        /// sees different values before and after the first clear.
        /// </summary>
        private int deliveryId;
        private int tripId;
        private bool isFromTripPreview;
        private bool isFromTDG;
        private bool isFromTripDate;
        private bool isFromTripSelection;
        private bool isFromCustomerBlindAudit;
        private bool isFromCrossDock;
        private bool isFromViewAllTransactions;
        private bool isCrossDockTDGIncomplete;
        /// <summary>
        /// Null until assigned; ClearInfo sets it to an empty string, as it does shipmentNumber.
        /// </summary>
        private string lastSelectedVehicleCode;
        /// <summary>
        /// Not created here, so it stays null until a caller assigns a list; ClearInfo empties the
        /// assigned list rather than dropping it.
        /// </summary>
        private List<DifotItem> difotItems;
        private string deliveryDueDate;		
        /// <summary>
        /// Starts true, and ClearInfo sets it back to true, as it does showUkLifeLine.
        /// </summary>
        private bool showDifot;		
        private bool difotDoneShowSignature;
        private bool swConfirmation;
        private string typecode;
        private string title;
        private int customerId;
        private bool showUkLifeLine;
        private bool isDifotItemSelected;
        /// <summary>
        /// Outlives ClearInfo, so a printer configured during one trip still counts as configured
        /// on the next.
        /// </summary>
        private bool isPrinterConfigured;
        private bool isFromUnplannedComplaint;
        /// <summary>
        /// Kept across ClearInfo, along with typecode, title and customerId.
        /// </summary>
        private ParsedLayout parsedLayout;
		/// <summary>
		/// ClearInfo leaves this untouched, so after a clear deliveryId is -1 while this still
		/// holds the last number.
		/// </summary>
		private string deliveryNumber;
        private bool isHomeCareTrip;
        private bool isQuestionaries;
        private string questionarieMaterial;
        private bool removeDeliveriesFromUI;
        private bool deliveryHasPalletInfo;
        private int scannedBarcodesCount;
        /// <summary>
        /// Sets the starting values listed here; fields not named, such as the ids, customerId, the
        /// strings other than questionarieMaterial and the lists, keep the default 0, null or
        /// false.
        /// </summary>
        private TripDeliveryInfo()
        {
            isFromTripPreview = false;
            isFromTripDate = false;
            isFromTripSelection = false;
            isFromCustomerBlindAudit = false;
            isFromCrossDock = false;
            isFromViewAllTransactions = false;
            isCrossDockTDGIncomplete = false;
            showDifot = true;
            difotDoneShowSignature = false;
            swConfirmation = false;
            isFromTDG = false;
            showUkLifeLine = true;
            isDifotItemSelected = false;
            isPrinterConfigured = false;
            // Unlike its neighbours it is an auto-property, and ClearInfo never touches it, so a
            // false set during one trip persists until something sets it again.
            ShowUsHealthCare = true;
            IsFromTripProcessing = false;
            isHomeCareTrip = false;
            isQuestionaries = false;
            questionarieMaterial = string.Empty;
            removeDeliveriesFromUI = false;
            deliveryHasPalletInfo = false;
            scannedBarcodesCount = 0;
        }
 
        public static TripDeliveryInfo Instance
        {
            get
            {
                // Every read takes the lock, including reads after the object exists.
                lock (Padlock)
                {
                    // Checked inside the lock, so two threads reading Instance at once still get
                    // the same single object.
                    if (instance == null)
                    {
                        instance = new TripDeliveryInfo();
                    }
                    return instance;
                }
            }
        }

        public ParsedLayout ParsedLayout
        {
            get
            { return parsedLayout; }
            set
            { parsedLayout = value; }
        }
        public string TypeCode
        {
            get
            {
                return typecode;
            }
            set
            {
                typecode = value;
            }
        }

        /// <summary>
        /// Survives ClearInfo, unlike the trip origin flags such as IsFromTripPreview.
        /// </summary>
        public bool IsFromTDG
        {
            get { return isFromTDG; }
            set { isFromTDG = value; }
        }

        public int CustomerId
        {
            get
            {
                return customerId;
            }
            set
            {
                customerId = value;
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public int DeliveryId
        {
            get
            {
                return deliveryId;
            }
            set
            {
                deliveryId = value;
            }
        }

        public int TripId
        {
            get
            {
                return tripId;
            }
            set
            {
                tripId = value;
            }
        }

        public bool IsFromTripPreview
        {
            get
            {
                return isFromTripPreview;
            }
            set
            {
                isFromTripPreview = value;
            }
        }

        public bool IsFromTripSelection
        {
            get
            {
                return isFromTripSelection;
            }
            set
            {
                isFromTripSelection = value;
            }
        }

        public bool IsFromCustomerBlindAudit
        {
            get
            {
                return isFromCustomerBlindAudit;
            }
            set
            {
                isFromCustomerBlindAudit = value;
            }
        }

        public bool IsFromCrossDock
        {
            get { return isFromCrossDock; }
            set { isFromCrossDock = value; }
        }

        public bool IsFromViewAllTransactions
        {
            get { return isFromViewAllTransactions; }
            set { isFromViewAllTransactions = value; }
        }

        public bool IsCrossDockTDGIncomplete
        {
            get
            {
                return isCrossDockTDGIncomplete;
            }
            set
            {
                isCrossDockTDGIncomplete = value;
            }
        }

        /// <summary>
        /// Not set in the constructor, so it starts false by default; ClearInfo leaves it as it is.
        /// </summary>
        public bool IsFromUnplannedComplaint
        {
            get { return isFromUnplannedComplaint; }
            set { isFromUnplannedComplaint = value; }
        }
        public bool IsFromTripDate
        {
            get
            {
                return isFromTripDate;
            }
            set
            {
                isFromTripDate = value;
            }
        }
        
        /// <summary>
        /// These auto-properties start null; ClearInfo empties them in place when set, whereas
        /// ammendLoadDetails and palletBarcodeList are never cleared there.
        /// </summary>
        public List<Memo> tripMemoInfo { get; set; }
        public bool isFromTripSchedule { get; set; }
        public List<Delivery> tripDeliveryDetails { get; set; }
        public string LastSelectedVehicleCode
        {
            get { return lastSelectedVehicleCode; }
            set { lastSelectedVehicleCode = value; }
        }

        public List<DifotItem> DifotItems
        {
            get { return difotItems; }
            set { difotItems = value; }
        }

        public string DeliveryDueDate
        {
            get { return deliveryDueDate; }
            set { deliveryDueDate = value; }
        }

        public bool ShowDifot
        {
            get { return showDifot; }
            set { showDifot = value; }
        }

        public bool DifotDoneShowSignature
        {
            get { return difotDoneShowSignature; }
            set { difotDoneShowSignature = value; }
        }


        public bool SwConfirmation
        {
            get { return swConfirmation; }
            set { swConfirmation = value; }
        }

        public string shipmentNumber { get; set; }

        public List<AmendLoadData> ammendLoadDetails { get; set; }

        /// <summary>
        /// 0 after construction, -1 after ClearInfo.
        /// </summary>
        public int MemoId { get; set; }
        public bool IsPrinterConfigured
        {
            get { return isPrinterConfigured; }
            set { isPrinterConfigured = value; }
        }

        public bool isFromConfigForms { get; set; }

        public double tempBarcodeCount { get; set; }

        public bool IsHomeCareTrip
        {
            get { return isHomeCareTrip; }
            set { isHomeCareTrip = value; }
        }

        /// <summary>
        /// Resets the trip-scoped state without replacing the singleton: ids go to -1, trip origin
        /// flags to false, showDifot and showUkLifeLine back to true, strings to empty, counters to
        /// 0. It leaves isFromTDG, isFromCrossDock, isFromViewAllTransactions,
        /// isCrossDockTDGIncomplete, isFromUnplannedComplaint, isFromConfigForms,
        /// isFromEndOdometer, isFromPrintPreview, ShowUsHealthCare, IsPrinterConfigured, customer,
        /// form, layout, due date and delivery number as they were.
        /// </summary>
        public void ClearInfo()
        {
            tempBarcodeCount = 0;
            MemoId = -1;
            deliveryId = -1;
            tripId = -1;
            isFromTripPreview = false;
            isFromTripSchedule = false;
            isFromTripSelection = false;
            isFromTripDate = false;
            isFromCustomerBlindAudit = false;
            shipmentNumber = String.Empty;
            swConfirmation = false;
            isDifotItemSelected = false;
            showUkLifeLine = true;
            showDifot = true;
            difotDoneShowSignature = false;
            // Lists are emptied in place rather than replaced, so any caller still holding one of
            // these list references sees it empty too; a null list is skipped.
            if (this.difotItems != null)
            {
                this.difotItems.Clear();
            }
            if (this.tripMemoInfo != null)
            {
                this.tripMemoInfo.Clear();
            }
            if (this.tripDeliveryDetails != null)
            {
                this.tripDeliveryDetails.Clear();
            }
            if (this.handlingUnits != null)
            {
                this.handlingUnits.Clear();
            }
            isHomeCareTrip = false;
            isQuestionaries = false;
            questionarieMaterial = String.Empty;
            removeDeliveriesFromUI = false;
            lastSelectedVehicleCode = String.Empty;
            deliveryHasPalletInfo = false;
            scannedBarcodesCount = 0;
            IsFromTripProcessing = false;
        }

        public bool isFromEndOdometer { get; set; }
        public bool isFromPrintPreview { get; set; }
        public bool ShowUkLifeLine
        {
            get { return showUkLifeLine; }
            set { showUkLifeLine = value; }
        }

        public bool IsDifotItemSelected
        {
            get { return isDifotItemSelected;}
            set {isDifotItemSelected = value; }
        }

        public bool ShowUsHealthCare { get; set; }

        public bool IsFromTripProcessing { get; set; }

        public string DeliveryNumber
        {
            get { return deliveryNumber; }
            set { deliveryNumber = value; }
        }

        public bool IsQuestionaries
        {
            get { return isQuestionaries; }
            set { isQuestionaries = value; }
        }

        public string QuestionarieMaterial
        {
            get { return questionarieMaterial; }
            set { questionarieMaterial = value; }
        }

        /// <summary>
        /// Cleared by ClearInfo along with the trip lists; palletBarcodeList next to it is not.
        /// </summary>
        public List<HandlingUnitMapping> handlingUnits { get; set; }

        public List<string> palletBarcodeList { get; set; }
        public bool RemoveDeliveriesFromUI
        {
            get { return removeDeliveriesFromUI; }
            set { removeDeliveriesFromUI = value; }
        }

        public bool DeliveryHasPalletInfo
        {
            get { return deliveryHasPalletInfo; }
            set { deliveryHasPalletInfo = value; }
        }

        /// <summary>
        /// Reset to 0 by ClearInfo, and kept apart from the double-valued tempBarcodeCount.
        /// </summary>
        public int ScannedBarcodeCount
        {
            get { return scannedBarcodesCount; }
            set { scannedBarcodesCount = value; }
        }
    }
}
