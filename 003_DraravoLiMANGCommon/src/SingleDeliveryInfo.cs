/*
 * Process-wide singleton holding the state of the delivery being worked on: its numbers, online
 * flags, difot settings and items, handling units, pallet barcodes, processing data and a scanned
 * barcode count, so several screens read and set the same values. Instance creates the object
 * lazily under a lock; the properties themselves take no lock. ClearInfo resets part of this state
 * between deliveries.
 */
using Draravo.LiMA_NG.Model;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Common
{
    public sealed class SingleDeliveryInfo
    {
        private string deliveryNumber;
        private bool isSingleDeliveryOnline;
        private bool switchedToOnline;
        private string shipmentNumber;
        private bool difotDoneShowSignature, showDifot;
        private List<DifotItem> difotItems;
        private string deliveryDueDate;
        private bool isDifotItemSelected;
        /// <summary>
        /// Public field with no wrapping property; ClearInfo does not reset it.
        /// </summary>
        public bool IsFromProcessingScreen;
        /// <summary>
        /// Also exposed through IsFromFinalizeTab; both read and write this same field.
        /// </summary>
        public bool isFromFinalizeTab;
        /// <summary>
        /// Starts empty and is only set to null if a caller assigns null through
        /// LstDeliveryProcessingData.
        /// </summary>
        private List<SingleDeliveryModel> lstDeliveryProcessingData = new List<SingleDeliveryModel>();
        /// <summary>
        /// Also exposed through IsprintConfigured; both read and write this same field.
        /// </summary>
        public bool isprintConfigured;
        private bool deliveryHasPalletInfo;
        private int scannedBarcodesCount;
        private CommonBase.DeliveryDueListRequestTypes? requestType;       
      

        /// <summary>
        /// Defaults: showDifot starts true, every other flag false and the count 0; numbers, the
        /// due date, difot items, request type, handling units and pallet barcodes start null.
        /// </summary>
        private SingleDeliveryInfo()
        {
            difotDoneShowSignature = false;
            showDifot = true;
            isDifotItemSelected = false;
            IsFromProcessingScreen = false;
            lstDeliveryProcessingData = new List<SingleDeliveryModel>();
            isprintConfigured = false;
            isFromFinalizeTab = false;
            deliveryHasPalletInfo = false;
            scannedBarcodesCount = 0;
        }

        public static SingleDeliveryInfo Instance
        {
            get
            {
                // Checking and creating inside the lock gives one instance even if several threads
                // ask first at the same time; every read pays for the lock.
                lock (Padlock)
                {
                    if (instance == null)
                    {
                        instance = new SingleDeliveryInfo();
                    }
                    return instance;
                }
            }
        }

        public bool IsSingleDeliveryOnline
        {
            get { return isSingleDeliveryOnline; }
            set { isSingleDeliveryOnline = value; }
        }

        public bool SwitchedToOnline
        {
            get { return switchedToOnline; }
            set { switchedToOnline = value; }
        }

        public string DeliveryNumber
        {
            get { return deliveryNumber; }
            set { deliveryNumber = value; }
        }

        public string ShipmentNumber
        {
            get { return shipmentNumber; }
            set { shipmentNumber = value; }
        }

        public bool IsDifotItemSelected
        {
            get { return this.isDifotItemSelected; }
            set { this.isDifotItemSelected = value; }
        }

        public CommonBase.DeliveryDueListRequestTypes? RequestType
        {
            get { return this.requestType; }
            set { this.requestType = value; }
        }
       

        /// <summary>
        /// Auto-properties start null and go back to null in ClearInfo.
        /// </summary>
        public List<HandlingUnitMapping> HandlingUnits { get; set; }
        public List<string> PalletBarcodeList { get; set; }


        public bool DifotDoneShowSignature
        {
            get { return this.difotDoneShowSignature; }
            set { this.difotDoneShowSignature = value; }
        }

        public bool ShowDifot
        {
            get { return this.showDifot; }
            set { this.showDifot = value; }
        }

        public List<DifotItem> DifotItems
        {
            get { return this.difotItems; }
            set { this.difotItems = value; }
        }

        public string DeliveryDueDate
        {
            get { return this.deliveryDueDate; }
            set { this.deliveryDueDate = value; }
        }
        public List<SingleDeliveryModel> LstDeliveryProcessingData
        {
            get { return lstDeliveryProcessingData; }
            set { lstDeliveryProcessingData = value; }
        }

        public bool IsprintConfigured
        {
            get { return isprintConfigured; }
            set { isprintConfigured = value; }
        }

        public bool IsFromFinalizeTab
        {
            get { return isFromFinalizeTab; }
            set { isFromFinalizeTab = value; }
        }

        public bool DeliveryHasPalletInfo
        {
            get { return deliveryHasPalletInfo; }
            set { deliveryHasPalletInfo = value; }
        }

        public int ScannedBarcodeCount
        {
            get { return scannedBarcodesCount; }
            set { scannedBarcodesCount = value; }
        }



        /// <summary>
        /// Static initializers run before Instance first reads this field, so Padlock always exists
        /// when the lock is taken.
        /// </summary>
        private static readonly object Padlock = new object();
        private static SingleDeliveryInfo instance = null;

        /// <summary>
        /// Resets the delivery and shipment numbers, online flag, request type, handling units,
        /// pallet barcodes, processing data, print flag, finalize-tab flag, pallet flag and count.
        /// switchedToOnline, the difot fields, deliveryDueDate and IsFromProcessingScreen keep
        /// their values.
        /// </summary>
        public void ClearInfo()
        {
            this.deliveryNumber = null;
            this.IsSingleDeliveryOnline = false;
            this.shipmentNumber = null;
            this.RequestType = null;
            this.HandlingUnits = null;
            this.PalletBarcodeList = null;
            // A new list replaces the old one instead of clearing it, so a caller still holding
            // the old list keeps its contents.
            this.lstDeliveryProcessingData = new List<SingleDeliveryModel>();
            this.isprintConfigured = false;
            this.isFromFinalizeTab = false;
            this.deliveryHasPalletInfo = false;
            this.scannedBarcodesCount = 0;
        }
    }
}
