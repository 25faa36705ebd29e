/*
 * Routes requests from the single delivery screens to handlers, using a view code ("who") and a
 * sub-step code ("what"). GetInteractionData loads data for a view: the pre-processing state, the
 * customer preview delivery, supply and return totals, reason codes or the due list.
 * ProcessUserEvent hands what the driver did to a handler for each view, and ValidateUserInput
 * hands checks to the matching validator; an unknown code gives null or the base default. The
 * fields deliveryNumber, isProcessing and isSingleDelivery keep their values between calls on the
 * same instance. The Intouch backend flag chooses the NIPP data path wherever a delivery is read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Controllers;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.HardwareAbstraction;

namespace Draravo.LiMA_NG
{
    public partial class SingleDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Keys of the data the single delivery screens and this controller exchange, and the codes
        /// of the delivery tables they compare with (packaging types of pallets, material type).
        /// </summary>
        public static class SingleDeliveryConstants
        {
            public const string DeliveryId = "DeliveryId";
            public const string CurrentItems = "CurrentItems";
            public const string PurchaseOrder = "PurchaseOrder";
            public const string ActualItems = "ActualItems";
            public const string DeliveryData = "DeliveryData";
            public const string SelectedHU = "SelectedHU";
            public const string IsScanned = "IsScanned";
            /// <summary>
            /// Unlike the key names around them, the pallet packaging values and MaterialType_n are
            /// codes compared with delivery table data, so changing one changes which rows match
            /// rather than only a dictionary key.
            /// </summary>
            public const string PalletBarType = "ZPAL";
            public const string PalletWoodType = "ZNIC";
            public const string PalletID = "PalletID";
            public const string Expiry = "Expiry";
            public const string RecallandExpiry = "RecallandExpiry";
            public const string ExpiredCylinderMaintainenceDate = "ExpiredCylinderMaintainenceDate";
            public const string MaterialType_n = "n";
            public const string RecallItem = "RecallItem";
            public const string ExpiryItem = "ExpiryItem";
            public const string CylinderDateExpiryItem = "CylinderDateExpiryItem";
            public const string PalletBundleType = "ZBUN";
            public const string SupplyQuantity = "SupplyQuantity";
            public const string HasUnplannedItems = "HasUnplannedItems";
            public const string FullEmptyKey = "FullEmptyKey";
            public const string IsBroken = "IsBroken";
            public const string AssignedToDiffDelivery = "AssignedToDiffDelivery";
            public const string SpecialInstruction = "SpecialInstruction";
            public const string CheckQuantity = "CheckQuantity";
            public const string PalletBarcode = "PalletBarcode";
            public const string CylinderBarcode = "CylinderBarcode";
        }

        /// <summary>
        /// Sub-steps of the single delivery processing screen ("what"), numbered in their order.
        /// </summary>
        public static class InputType
        {
            /// <summary>
            /// These are const, so other assemblies that use them get the number built in at
            /// compile time; changing a value means rebuilding every screen assembly that sends it
            /// as "what".
            /// </summary>
            public const int CYLINDER_SCAN = 1;
            public const int CANCEL = 2;
            public const int ITEM_SELECT = 3;
            public const int DELETESAVEDITEMS = 4;
            public const int FINALIZE_TAP = 5;
            public const int RFID = 6;
            public const int MANUALINPUT = 7;
            public const int SINGLEDELIVERY_DELETE = 8;
            public const int SINGLE_DELETE = 9;
            public const int CYLINDER_DELETE = 10;
            public const int CYLINDERBARCODE_BATCHMGT = 11;
            public const int PALLET_BREAK = 12;
            public const int PALLET_DELETE = 13;
            public const int CYLINDERINFO_DATACHECK = 14;
            public const int BATCH_RESULT = 15;
            public const int FINALIZE_TAB = 16;
            public const int CYLINDERINFO_START = 17;
            public const int GET_SERIALCALL_MANUAL = 18;
            public const int PROCESSING_DELIVERY = 19;
            public const int ONLINECONTAINERCHECK = 20;
            public const int MAINSCAN_EVENT = 21;
            public const int LOAD_BARCODE = 22;
            public const int CLEARSAVEDITEM = 23;
            public const int TRIP_DELIVERY = 24;
            public const int CONTINUE_SINGLE_DELIVERY = 25;
            public const int PRINT_PREVIEW = 26;
            public const int FINALIZE_SINGLEDELIVERY = 27;
            public const int ADR_BUTTON = 28;
            public const int ADR_CONFIRMATION = 29;
            public const int NO_ADR_CONFIRMATION = 30;
            public const int ADR_DELETE = 31;
            public const int ADR_PRINT = 32;
            public const int SINGLE_DELIVERY = 33;
            public const int DELIVERYITEMPLANNED = 34;
            public const int STARTSCAN = 35;
            public const int UPDATE_ACTUAL_ITEM_DATA = 36;
        }

        /// <summary>
        /// Single delivery views ("who") that load or prepare their data.
        /// </summary>
        public enum ControllerInteraction
        {
            /// <summary>
            /// After the explicit 102, the later members count up by one:
            /// SingleDeliveryProcessingPrepare is 103, LoadDIFOTSummarys 104, SelectDelivery 105,
            /// SelectSingleDeliveryProcessing 106, SingleDeliveryProcessing 107,
            /// MultipleDeliveryDueList 108, and so on up to NICCMaterialControl at 114.
            /// </summary>
            SingleDeliveryPreProcessing = 100,
            // The customer preview screen asks for its deliveries as view 1.
            LoadCustomerPreview = 1,
            LoadDeliveryDetails = 102,
            SingleDeliveryProcessingPrepare,
            LoadDIFOTSummarys,
            SelectDelivery,
            SelectSingleDeliveryProcessing,
            SingleDeliveryProcessing,
            MultipleDeliveryDueList,
            ValidateAddNewMaterial,
            ValidateIccAddItems,
            CheckDIFOTListEmpty,
            BatchManagement,
            UpdateMaterialDetails,
            NICCMaterialControl
        }

        /// <summary>
        /// Single delivery views ("who") that process what the driver did.
        /// </summary>
        public enum Interaction
        {
            /// <summary>
            /// ProcessDeliveryFreeze is fixed at 152 and the next members follow from it, so
            /// SingleDeliveryProcessing is 153, MultipleDeliveryDueList 154, ProcessDIFOTSummary
            /// 155 and ProcessSelectMaterial 156; no member of this enum is 151.
            /// </summary>
            DownloadDelivery = 150,
            // The customer preview screen sends its events as view 1.
            ProcessCustomerPreview = 1,
            ProcessDeliveryFreeze = 152,
            SingleDeliveryProcessing,
            MultipleDeliveryDueList,
            ProcessDIFOTSummary,
            ProcessSelectMaterial
        }

        /// <summary>
        /// What the next flow step does, kept in the context under ProcessFlowConstants.nextStepAction.
        /// </summary>
        public enum FlowActionType
        {
            PROCESSING
        }

        /// <summary>
        /// Which step comes next, kept in the context under ProcessFlowConstants.nextStepType.
        /// </summary>
        public enum StepType
        {
            ADR_DG,
            TRIP_DELIVERY
        }

        /// <summary>
        /// Context slots (SetContext/GetContext) of the single delivery flow.
        /// </summary>
        public static class ControllerContext
        {
            /// <summary>
            /// Integer slots rather than string keys, kept apart from ApplicationContextKeys (9211
            /// and 9212) so that no two context entries share a slot.
            /// </summary>
            public const int ParentController = 9201;
            public const int NextControllerName = 9202;
        }

        /// <summary>
        /// Context slots (SetContext/GetContext) the processing screen keeps between its visits.
        /// </summary>
        public static class ApplicationContextKeys
        {
            public const int IsManuallyAddedMaterial = 9211;
            public const int ExpandedMaterialGroup = 9212;
        }

        /// <summary>
        /// What the select material view asks for ("what"); the same codes as the trip delivery's.
        /// </summary>
        public enum KEY_CODE_PLONRO
        {
            WRITE_MATERIAL_NUMBER_BY_ID = 66,
            WRITE_MATERIAL_DESCRIPTION_BY_ID = 67
        }

        /// <summary>
        /// The batch management view this controller asks for the single delivery.
        /// </summary>
        public static class ProcessType
        {
            /// <summary>
            /// The cast turns the batch management enum member into the integer view code that the
            /// batch controller expects.
            /// </summary>
            public const int SD = (int)BatchManagementController.BatchManagementViews.SingleDelivery;
        }

        /// <summary>
        /// A manually entered barcode on a NIPP backend: the same checks as the manual barcode
        /// fragment, whose barcode check takes the NIPP path there.
        /// </summary>
        private Task<LNGControllerResult> ValidateManualBarcodeFragmentForNIPP(Dictionary<string, object> valuesToValidate)
        {
            // Task.Run runs the synchronous fragment check on a thread pool thread. The lambda
            // captures the same dictionary object, so the caller should not change it until the
            // task has finished.
            return Task.Run(() => ValidateManualBarcodeFragment(valuesToValidate));
        }

        /// <summary>
        /// Batch management events under the names this controller uses.
        /// </summary>
        public enum BatchManagementUserEvent
        {
            /// <summary>
            /// Each member takes its value from the batch controller's own event enum, so a cast
            /// back to that enum gives the event that controller expects.
            /// </summary>
            Validate = BatchManagementController.BatchManagementUserEvents.ValidateBatch,
            Clear = BatchManagementController.BatchManagementUserEvents.DeleteBatch,
            Update = BatchManagementController.BatchManagementUserEvents.Save
        }

        #region Class Variables and Constructors

        /// <summary>
        /// The business process and data access objects come from the constructor and stay with
        /// this instance for its whole lifetime.
        /// </summary>
        protected Business.Process.SingleDeliveryProcess process;
        protected DataAccess.SingleDeliveryDA dataAccess;
        private BatchManagementController batchController;
        private DataAccessManager dataAccessManager;
        /// <summary>
        /// Reset to false by the pre-processing view and set to true when the processing or
        /// finalize page loads; the customer preview reports it back as "IsProcessing".
        /// </summary>
        private bool isProcessing;
        /// <summary>
        /// Taken from the data of the pre-processing view and returned to both the pre-processing
        /// and the customer preview views.
        /// </summary>
        private bool isSingleDelivery;

        /// <summary>
        /// Read by the preview and detail loads as the delivery to fetch; pre-processing returns it
        /// as an empty string when it is null or whitespace.
        /// </summary>
        private string deliveryNumber;

        private Business.Delivery.Delivery getSerialDelivery;
        private const string ownerAllowUnknownMaterial = "AllowUnknownMaterial";
        private const string ownerIDGetSerials = "GetSerials";
        private const string ownerIDShowDifot = "ShowDifot";

        public SingleDeliveryController()
        {
            // Each instance creates its own collaborators, so state in one controller's process or
            // batch controller is not shared with a later instance.
            this.dataAccess = new SingleDeliveryDA();
            this.process = new Business.Process.SingleDeliveryProcess();
            this.batchController = new BatchManagementController();
            dataAccessManager = new DataAccessManager();
        }

        #endregion Class Variables and Constructors

        public static ILNGController CreateInstance()
        {
            // The new controller replaces any earlier one in the base class's static slot, so
            // fields such as deliveryNumber and isProcessing start again from their defaults after
            // each call.
            LNGControllerBase.instance = new SingleDeliveryController();
            return LNGControllerBase.instance;
        }
        public override async Task<Dictionary<string, object>> GetInteractionData(object data, int who, int what)
        {
            // Views are checked in this order and the first match returns. A code that matches
            // none returns null at the end of the method.
            if (who == (int)ControllerInteraction.SingleDeliveryPreProcessing)
            {
                // Convert.ToBoolean gives false for a null data argument and throws for an object
                // it cannot convert.
                isSingleDelivery = Convert.ToBoolean(data);
                isProcessing = false;
                // The configuration lookup result goes back to the screen unchanged under
                // "InputType".
                bool inputtype = Business.ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "DeliveryNbrType", "Num");// connfiguration to check barcode or delivery number used for input

                return new Dictionary<string, object>
                {
                    {"DeliveryNumber", string.IsNullOrWhiteSpace(this.deliveryNumber) ? string.Empty : this.deliveryNumber},
                    {"IsSingleDelivery", this.isSingleDelivery},
                     {"InputType", inputtype}
                };
            }
            else if (who == (int)ControllerInteraction.LoadCustomerPreview)
            {
                List<Delivery> Deliveries = new List<Delivery>();

                // Intouch backends read the delivery through the NIPP call with an empty second
                // argument; other backends use the plain single delivery lookup. The list always
                // holds exactly one entry.
                if (ConfigurationController.ConfiguredBackendType.IsIntouch) 
                {
                    Deliveries.Add(this.process.GetDeliveryDataforNIPP(deliveryNumber,""));
                }
                else
                {
                    Deliveries.Add(this.process.GetSingleDelivery(deliveryNumber));
                }

                return new Dictionary<string, object>
                {
                    {"Delivery", Deliveries },
                    {"IsProcessing", this.isProcessing},
                    {"IsSingleDelivery", this.isSingleDelivery}
                };
            }

            else if (who == (int)ControllerInteraction.LoadDeliveryDetails)
            {
                float NICCSupply = 0;
                float NICCReturn = 0;
                float plannedSupply, plannedReturn, actualSupply, actualReturn, iccSupply, iccReturn;

                Dictionary<string, object> returnData = new Dictionary<string, object>();
                // Check if the delivery has handling units.
                SingleDeliveryInfo.Instance.DeliveryHasPalletInfo = this.dataAccessManager.HasHandlingUnits(SingleDeliveryInfo.Instance.DeliveryNumber);

                Delivery delivery = ConfigurationController.ConfiguredBackendType.IsIntouch ? this.process.GetDeliveryDataforNIPP(deliveryNumber,"") : this.process.GetSingleDelivery(deliveryNumber);

                // When no delivery is found, the caller gets an empty dictionary rather than null,
                // so it must test for the "Delivery" key.
                if (delivery != null)
                {
                    // Actual quantities are strings. DefaultIfEmpty("0") makes an empty side sum
                    // to 0, and InvariantCulture parses a dot as the decimal separator on any
                    // device culture. For example, supply rows "2" and "3.5" give 5.5.
                    actualSupply =
                        (from x in delivery.DeliveryItemActual where x.is_return == 0 select x.quantity_actual).DefaultIfEmpty("0").Sum(
                            z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
                    actualReturn =
                        (from x in delivery.DeliveryItemActual where x.is_return == 1 select x.quantity_actual).DefaultIfEmpty("0").Sum(
                            z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
                    // Planned quantities default to a numeric 0 before conversion. Lines with
                    // is_return 0 count as supply and lines with is_return 1 as returns; any other
                    // value falls into neither total.
                    plannedSupply =
                        (from x in delivery.DeliveryItemPlanned where x.is_return == 0 select x.quantity).DefaultIfEmpty(0).Sum(
                            z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
                    plannedReturn =
                        (from x in delivery.DeliveryItemPlanned where x.is_return == 1 select x.quantity).DefaultIfEmpty(0).Sum(
                            z => Convert.ToSingle(z, CultureInfo.InvariantCulture));

                    // ICC totals count only planned lines of material type "i". For example,
                    // supply lines i:4, n:2 and i:1 give iccSupply 5.
                    iccSupply =
                         (from x in delivery.DeliveryItemPlanned where x.material_type == "i" && x.is_return == 0 select x.quantity).DefaultIfEmpty(0).Sum(
                           z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
                    iccReturn =
                        (from x in delivery.DeliveryItemPlanned where x.material_type == "i" && x.is_return == 1 select x.quantity).DefaultIfEmpty(0).Sum(
                            z => Convert.ToSingle(z, CultureInfo.InvariantCulture));

                    // NICC totals count planned lines of type "n" or "h". Planned lines of any
                    // other type are in the planned totals but in neither the ICC nor the NICC
                    // split.
                    NICCSupply =
                        (from x in delivery.DeliveryItemPlanned where (x.material_type == "n" || x.material_type == "h") && x.is_return == 0 select x.quantity).DefaultIfEmpty(0).Sum(
                            z => Convert.ToSingle(z, CultureInfo.InvariantCulture));
                    NICCReturn =
                       (from x in delivery.DeliveryItemPlanned
                        where (x.material_type == "n" || x.material_type == "h") && x.is_return == 1
                        select x.quantity).DefaultIfEmpty(0).Sum(
                           z => Convert.ToSingle(z, CultureInfo.InvariantCulture));


                    returnData = new Dictionary<string, object>
                    {
                        {"Delivery", delivery},
                        {"ActualSupply", actualSupply},
                        {"ActualReturn", actualReturn},
                        {"PlannedSupply", plannedSupply},
                        {"PlannedReturn", plannedReturn},
                        {"ICCSupply", iccSupply},
                        {"ICCReturn", iccReturn},
                        { "NICCSupply",NICCSupply},
                        {"NICCReturn", NICCReturn },
                    };
                }

                return returnData;
            }
            // The DIFOT summary asks under the base's IsSingleDelivery view which controller it serves.
            else if (who == (int)ControllerInteraction.SingleDeliveryProcessingPrepare || who == (int)ViewType.IsSingleDelivery)
            {
                // Both codes only confirm that this controller serves a single delivery, so the
                // reply does not depend on data.
                return new Dictionary<string, object>
                       {
                           { "IsSingleDelivery", true}
                       };
            }
            // The DIFOT summary screen loads, checks and submits its items under the one view code.
            else if (who == (int)ControllerInteraction.LoadDIFOTSummarys || who == (int)Interaction.ProcessDIFOTSummary)
            {
                // The reason codes are read once, and both the full list and the most used subset
                // come from that one read.
                List<ReasonCodeModel> reasonCodelist = this.process.GetAllReasonCodes();

                // MostUsed keeps codes of type "002" that have been used at least once, highest
                // usage first, at most five. For example, usages 9, 0, 4, 7, 1, 3 and 2 give 9, 7,
                // 4, 3 and 2.
                return new Dictionary<string, object>
                {
                    {"dataModel", reasonCodelist},
                    {"difotItems", SingleDeliveryInfo.Instance.DifotItems},
                    {"MostUsed", reasonCodelist.Where(x => x.reasonCodetype == "002" && x.usage > 0).OrderByDescending(x => x.usage).Take(5).ToList()},
                };
            }
            else if (who == (int)ControllerInteraction.SelectDelivery)
            {
                #region Statement Attempted to Move Code to Controller Layer..

                // The raw deliveries and their item models are both returned, so the screen can
                // show the sorted models and still reach the source deliveries.
                List<Delivery> deliveryItems = process.GetDeliveryItems();
                List<ItemModel> modelItems = GetDeliveryDueList(deliveryItems);
                // Sorting is to display the item in the same order as it is displayed in SAP
                modelItems = SortData(modelItems);

                return new Dictionary<string, object>
                {
                    {"DeliveryItems", deliveryItems},
                    {"ModelItems", modelItems}
                };

                #endregion
            }
            else if (who == (int) ControllerInteraction.SelectSingleDeliveryProcessing)
            {
                // isProcessing is set before the mode is read, so it stays true even when the mode
                // matches neither case and the method returns null.
                isProcessing = true;
                Dictionary<string, object> dataObject = data as Dictionary<string, object>;

                // The data must be a dictionary with a "Mode" entry. A missing key throws
                // KeyNotFoundException from the indexer, and data that is not a dictionary throws
                // a null reference error.
                switch (dataObject["Mode"] as string)
                {
                    case "Processing":

                        #region OnLoad of SingleDeliveryProcessingPage

                        //  actual quantity to materialnumber mapping based on whether it is delivery or return
                        return GetSingleDeliveryProcessingOnLoad();

                        #endregion
                    case "Finalize":

                        #region OnLoad of SingleDeliveryFinalizePage

                        return GetSingleDeliveryFinalizeOnLoad(dataObject);

                        #endregion
                }
            }
            return null;
        }

        /// <summary>
        /// Splits the selected barcodes into pallet items, which are returned as whole models, and
        /// plain barcodes of items that are not palletized, so each kind can be deleted in its own
        /// way.
        /// </summary>
        private LNGControllerResult ProcessDeleteListItems(object data)
        {
            Dictionary<string, object> deleteItemData = data as Dictionary<string, object>;
            List<SingleDeliveryModel> items = deleteItemData["Items"] as List<SingleDeliveryModel>;
            List<string> barcodeList = deleteItemData["barcodeList"] as List<string>;
            List<SingleDeliveryModel> palletList = new List<SingleDeliveryModel>();
            List<string> nonPalletList = new List<string>();
            // A barcode with no matching item is skipped. Only the first item with that barcode is
            // used, and a barcode listed twice is added twice. For example, with A palletized, B
            // not and Z unknown, the list A, B, Z gives PalletList [A] and NonPalletList ["B"].
            foreach (var item in barcodeList)
            {
                var itemModel = items.Where(x => x.barcode == item).FirstOrDefault();
                if (itemModel != null)
                {
                    if (itemModel.is_palletized == 1)
                    {
                        palletList.Add(itemModel);
                    }
                    else
                    {
                        nonPalletList.Add(item);
                    }
                }
            }
            var returnData = new Dictionary<String, object>
            {
                { "PalletList", palletList},
                { "NonPalletList", nonPalletList}
            };

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, returnData);
        }

        public override Task<object> GetModel(object key)
        {
            return null;
        }

        protected override string GetName()
        {
            return "SingleDeliveryController";
        }
        /// <summary>
        /// Static pass-through to the data access check, so callers without a controller instance
        /// can test a pallet barcode against a delivery number.
        /// </summary>
        public static Dictionary<string, object> IsDupilicatePalletBarcode(string barcode, string delNo)
        {
            return DataAccessManager.IsDuplicatePalletBarcode(barcode, delNo);
        }

        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {

            // Each view code goes to its own handler; codes that match none return null. The DIFOT
            // summary uses code 155 here, which GetInteractionData and ValidateUserInput also
            // accept.
            if (who == (int)Interaction.DownloadDelivery)
            {
                return await ProcessDownloadDelivery(what,data);
            }
            else if (who == (int)Interaction.ProcessCustomerPreview)
            {
                // The customer preview sends its events as 1, the same number GetInteractionData
                // uses for LoadCustomerPreview.
                return ProcessCustomerPreview(what, data);
            }
            else if (who == (int)Interaction.ProcessDeliveryFreeze)
            {
                return ProcessCustomerDeliveryDetails(what, data);
            }
            else if (who == (int)Interaction.SingleDeliveryProcessing)
            {
                return await SingleDeliveryProcessing(what, data);
            }
            else if (who == (int)Interaction.MultipleDeliveryDueList)
            {
                return await ProcessMultipleDeliveryDueList(what, data);
            }
            else if (who == (int)Interaction.ProcessDIFOTSummary)
            {
                 return ProcessDIFOTSummery(what, data);
            }
            else if (who == (int)Interaction.ProcessSelectMaterial)
            {
                return ProcessSelectMaterial(what, data);
            }
            return null;
        }

        public override LNGControllerResult ValidateUserInput(int who, object what)
        {
            // Only code 107 takes this branch. Its dictionary must carry "Mode", and modes other
            // than the three below return null instead of a result.
            if (who == (int)ControllerInteraction.SingleDeliveryProcessing)
            {
                Dictionary<string, object> dataObject = what as Dictionary<string, object>;
                string mode = dataObject["Mode"] as string;

                #region  Check for Batch Entry before  performing ActualQty Increment

                if (mode == "CheckForBatchEntry")
                {
                    return ProcessCheckForBatchEntry(what as Dictionary<string, object>);
                }
                #endregion
                // Check if batch-identification is necessary for the material
                if (mode == "CheckIfMaterialIsBatchManaged")
                {
                    return ProcessCheckIfMaterialIsBatchManaged(what as Dictionary<string, object>);
                }
                if (mode == "CheckQuantity")
                {
                    #region Moved code to Validate Controller Layer..
                    // Both start at -1, so when nothing below assigns them, planned is not
                    // positive and the warning check passes.
                    float total = -1;
                    float planned = -1;
                    bool isReturn = Convert.ToBoolean(dataObject["IsReturn"]);

                    string materialNumber = dataObject["MaterialNumber"] as string;

                    List<SingleDeliveryModel> items = dataObject["CurrentItems"] as List<SingleDeliveryModel>;
                    if (ConfigurationController.ConfiguredBackendType.IsIntouch)
                    {
                         // On Intouch backends only supply scans are counted; a return leaves both
                         // totals at -1 and the result is Ok.
                         if(!isReturn)
                            {
                            // The +1 counts the unit being scanned now, so the warning comes
                            // before the actual quantity would pass the plan. For example, planned
                            // 10 and actual 10 gives total 11 and a warning, while actual 9 gives
                            // 10 and Ok.
                            total = items.Where(s => s.material_number == materialNumber && (s.material_type == "i" && s.is_return ==0)).Sum(s => Convert.ToSingle(s.quantityActual)) + Convert.ToSingle(1);
                            planned = items.Where(s => s.material_number == materialNumber && (s.material_type == "i" && s.is_return == 0)).Sum(s => Convert.ToSingle(s.quantityPlanned));
                        }
                    }
                    else
                    {
                        // Here the isReturn flag chooses supply or return lines, so both
                        // directions are checked. Only ICC items of type "i" are counted in either
                        // path.
                        total = items.Where(s => s.material_number == materialNumber && (s.material_type == "i" && s.is_return == Convert.ToInt32(isReturn))).Sum(s => Convert.ToSingle(s.quantityActual)) + Convert.ToSingle(1);
                        planned = items.Where(s => s.material_number == materialNumber && (s.material_type == "i" && s.is_return == Convert.ToInt32(isReturn))).Sum(s => Convert.ToSingle(s.quantityPlanned));
                    }

                    // A planned sum of 0, as for an unplanned material, never warns however many
                    // units are scanned.
                    if (planned > 0 && total > planned)
                    {
                        // This check to provide warning popup to user when total exceeds planned.
                        return
                            GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null,
                                LNGResourceManager.Instance.GetString("QuantityMismatch"));
                    }
                    #endregion
                }
                else
                {
                    return null;
                }
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
            }

            // This is code 108, while ProcessUserEvent takes due list events as 154.
            if (who == (int)ControllerInteraction.MultipleDeliveryDueList)
            {
                return ValidateMultipleDeliveryDueList(what as Dictionary<string, object>);
            }

            if (who == (int)ControllerInteraction.ValidateAddNewMaterial)
            {
                return ValidateAddMaterial(what as Dictionary<string, object>);
            }

            if (who == (int)ControllerInteraction.ValidateIccAddItems)
            {
                return ValidateAddMaterialForIcc(what as Dictionary<string, object>);
            }
            if (who == (int)Interaction.ProcessSelectMaterial)
            {
                return ValidateSelectedMaterial(what as Dictionary<string, object>);
            }
            // Code 111 and the DIFOT event code 155 both validate the list, which must arrive as a
            // List<DifotItem>; another type reaches the validator as null.
            if (who == (int)ControllerInteraction.CheckDIFOTListEmpty || who == (int)Interaction.ProcessDIFOTSummary)
            {
                return ValidateDIFOTSummery(what as List<DifotItem>);
            }
            if (who == (int)ControllerInteraction.BatchManagement)
            {
                return ProcessBatchManagement(what as Dictionary<string, object>);
            }
            if (who == (int)ControllerInteraction.UpdateMaterialDetails)
            {
                return UpdateBarcodedMaterialDetails(what as Dictionary<string, object>);
            }
            if (who == (int)ControllerInteraction.NICCMaterialControl)
            {
                return ValidateNICCMaterial(what as Dictionary<string, object>);
            }
            // Any code not handled above goes to the base class default validation.
            return ValidateUserInputDefault(who, what);
        }
    }
}
