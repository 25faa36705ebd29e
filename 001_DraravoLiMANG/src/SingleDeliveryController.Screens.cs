namespace Draravo.LiMA_NG
{
    /// <summary>
    /// The names the single delivery processing screen (005) uses for the sub-steps this
    /// controller's SingleDeliveryProcessing dispatches on (InputType), and for the modes and
    /// fields it passes with them.
    /// </summary>
    public partial class SingleDeliveryController
    {
        /// <summary>
        /// Sub-steps ("what") of the processing screen; the ones the controller has no sub-step for
        /// follow InputType's numbers and come back with no result.
        /// </summary>
        public enum SingleDeliveryUserEvent
        {
            SaveNICCBatchData = InputType.CYLINDER_SCAN,
            DeliveryCancelled = InputType.CANCEL,
            CheckBatchManagement = InputType.ITEM_SELECT,
            // The finalise tap sends the totals and rows ProcessFinalizeDelivery checks.
            Finalize = InputType.FINALIZE_SINGLEDELIVERY,
            // A scan (Mode Barcode, its section and items) is a delivery item of the processing step.
            ProcessScannedBarcodeInput = InputType.PROCESSING_DELIVERY,
            ProcessUnknownBarcode = InputType.MANUALINPUT,
            DeleteItems = InputType.SINGLEDELIVERY_DELETE,
            DeleteBarcodes = InputType.SINGLE_DELETE,
            DeleteHandlingUnitBarcodes = InputType.PALLET_DELETE,
            AddChildOrBreakHandlingUnit = InputType.PALLET_BREAK,
            // A child (PalletID, SelectedHU, ToBreak, DeliveryId, IsReturn) is added to the actual items.
            AddChild = InputType.BATCH_RESULT,
            CheckHUBarcodes = InputType.CYLINDER_DELETE,
            // A scanned unit (SelectedHU, IsScanned, Section, Items) gets the HU data accuracy check.
            ProcessHUBarcode = InputType.CYLINDERINFO_DATACHECK,
            // The delivery's status is set finished under the "Delivery" mode of saved items.
            FinalizeData = InputType.CLEARSAVEDITEM,
            // The finalise tab's case answers the delivery's should_be_synchronized flag.
            GetBatchCountReceived = InputType.FINALIZE_TAB,
            ProcessGetSerialMaterialCall = InputType.CYLINDERINFO_START,
            ProcessGetSerialMaterial = InputType.CYLINDERINFO_START,
            ProcessGetSerialMaterialTrip = InputType.CYLINDERINFO_START,
            ProcessBatchManagement = InputType.PROCESSING_DELIVERY,
            // The add barcode dialog's OK (Barcode, ConfirmBarcode, MaterialNumber, CurrentItems) is
            // the manual input step's check.
            SaveBarcode = InputType.MANUALINPUT,
            // The barcode check (IsReturn, DeliveryProcessingItems) is the RFID step's ValidateBarcode.
            ValidateBarcode = InputType.RFID,
            OnlineContainerCheck = InputType.ONLINECONTAINERCHECK,
            ProcessInput = InputType.MAINSCAN_EVENT,
            GetUnknownBarcode = InputType.LOAD_BARCODE,
            // Material, ActualQuantity and PurchaseOrder modes: the saved-items step's cases.
            UpdateQuantityFields = InputType.CLEARSAVEDITEM,
            ChangePurchaseOrderNbr = InputType.LOAD_BARCODE,
            LayoutSelectedPrintPreview = InputType.PRINT_PREVIEW,
            SubmitData = InputType.SINGLE_DELIVERY,
            ProcessADRItems = InputType.ADR_BUTTON,
            DeleteADRItems = InputType.ADR_DELETE,
            ProcessPrint = InputType.ADR_PRINT,
            GetDeliveryItemPlanned = InputType.DELIVERYITEMPLANNED,
            UpdateCylinderExpiryList = InputType.UPDATE_ACTUAL_ITEM_DATA,
            PrinterConfiguration = InputType.UPDATE_ACTUAL_ITEM_DATA + 1,
            POProductGroupConfiguration,
            SelectLayout,
            CustomerInformation,
            CancelGetSerialMaterialCall,
            LoadFinalizeData,
            DeliveryValid,
            GetMaterialNumberById = (int)KEY_CODE_PLONRO.WRITE_MATERIAL_NUMBER_BY_ID,
            GetMaterialDescriptionById = (int)KEY_CODE_PLONRO.WRITE_MATERIAL_DESCRIPTION_BY_ID
        }

        /// <summary>
        /// Modes of the material and barcode sub-steps, passed by name under "Mode".
        /// </summary>
        public enum AddMaterialModes
        {
            Barcode,
            BatchManagement,
            ClearBatchInformation,
            GetMaterialType,
            CreateOrUpdateActualItem,
            CreateOrUpdateActualItemForImpress,
            CreateOrUpdateDeliveryProcessingData,
            ConfirmItems,
            DeleteDeliveryItemActual,
            PurchaseOrder,
            GetDeliveryItemPlanned,
            ValidateSelectMaterial,
            ValidateVendorBatchManagement,
            ValidateEnteredBatchData,
            SaveNICCBatchData,
            CheckForBatchEntry,
            CheckIfMaterialIsBatchManaged
        }

        /// <summary>
        /// What the processing screen asks GetInteractionData for, passed by name under "Mode".
        /// </summary>
        public enum InteractionDataMode
        {
            Processing,
            Finalize,
            OnSubmit
        }

        public enum FinalizeMode
        {
            Done
        }

        /// <summary>
        /// Positions of the fields in the material array a barcode check returns: 1 the material
        /// number, 2 the barcode, 3 the batch.
        /// </summary>
        public enum UpdateBarcode
        {
            MaterialNumber = 1,
            Barcode = 2,
            BatchNumber = 3
        }
    }
}
