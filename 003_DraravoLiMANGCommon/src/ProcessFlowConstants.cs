using System;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Numeric codes that drive the workflow; screen codes are grouped by flow, and each flow's
    /// codes sit in its own thousand block that matches its activityRequestCode, for example trip
    /// delivery 7000 with screens 7100 to 7990.
    /// </summary>
    public class ProcessFlowConstants
    {
        public ProcessFlowConstants()
        {
        }

        /// <summary>
        /// Despite the Flags attribute these values are plain identifiers and are not meant to be
        /// combined bitwise, since they overlap in their bits.
        /// </summary>
        [FlagsAttribute]
        public enum screenCodeTripDelivery
        {
            enterTripNumber = 7100,
            selectDate = 7110,
            tripSelect = 7200,
            memoView = 7300,
            memoCreate = 7310,
            memoReply = 7320,
            tripPreview = 7400,
            selectVehicle = 7500,
            beginOdometer = 7510,
            endOdometer = 7520,
            shiftDateTime = 7530,
            rspEnterVehicleNumber = 7540,
            scheduleTrip = 7600,
            configform = 7610,
            configformtype = 7620,
            printerConfiguration = 7630,
            configformFinalise = 7640,
            amendLoad = 7650,
            deliveryDetails = 7700,
            tripDeliveryDetails = 7710,
            tripDeliveryProcess = 7800,
            tripDifot = 7900,
            addDeliveryToTrip = 7910,
            createManualDelivery = 7920,
            selectMaterialState = 7940,
            customerDetails = 7950,
            ukLifeLine = 7960,
            usHealthCare = 7970,
            homeCareDetails = 7980, 
            questionnaireForm = 7990,
            /// <summary>
            /// 7981 breaks the ascending order and falls between homeCareDetails 7980 and
            /// questionnaireForm 7990, so the enum cannot be read as a sorted sequence.
            /// </summary>
            customerHoldings = 7981,
          }

        [FlagsAttribute]
        public enum ScreenCodeSingleDelivery
        {
            Download = 8100,
            DeliveryDetails = 8200,
            Processing = 8300,
            CustomerDetails = 8400,
            SelectLanguage = 8500,
            ConfigurePrinter = 8600,
            PrintPreview = 8700,
            SingleDifot = 8800
        }

        [FlagsAttribute]
        public enum ScreenCodeCrossDock
        {
            CrossDockProcessing = 18100,
            PrinterConfiguration = 18200,
            PrintPreview = 18300
        }

        [FlagsAttribute]
        public enum ScreenCodeCustomerBlindAudit
        {
            InitiateCustomerBlindAudit = 16100,
            CustomerBlindAuditProcessing = 16200,
            CustomerBlindAuditListingSummary = 16300,
            FinalizeCustomerBlindAudit = 16400,
            PrinterConfiguration = 16500,
            PrintPreview = 16600,
            CustomerQuantity = 16700,
            CustomerInventoryProcessing = 16800,
        }

        [FlagsAttribute]
        public enum ScreenCodeGoodsReceipt
        {
            Download = 20100,
        }

        public enum ScreenCodeMultipleDeliveries
        {
            Download = 19100,
            DueList = 19200,
            DeliveryDetails = 19300,
            Processing = 19400,
            CustomerDetails = 19500,
            SelectLanguage = 19600,
            ConfigurePrinter = 19700,
            PrintPreview = 19800
        }

        public enum ScreenCodeStreetFilling
        {
            DeliveryNumberCapture = 9500,
            ProcessingScreen = 9600,
            SelectAdrLanguageActivity = 9700
        }

        public enum ScreenViewTransaction
        {
            ViewTransaction = 9100,
            PrinterConfiguration = 9200
        }

        public enum SignaturePad
        {
            EnterDeliveryNumber = 9300,
            CaptureSignature = 9400
        }

        [FlagsAttribute]
        public enum ScreenCodeUnplannedcomplaintProcess
        {
            InitiateUnplannedComplaint = 17100,
            UnplannedComplaintProcessing = 17200,
            UnplannedComplaintFinalize = 17300,
            UnplannedComplaintCustomerSignature = 17400,
            PrinterConfiguration = 17500,
            PrintPreview = 17600
        }

        /// <summary>
        /// Values are implicit and run from 0 upwards in declaration order, so inserting or
        /// reordering a member shifts every later value; Flags makes no sense here because OK is 0.
        /// </summary>
        [FlagsAttribute]
        public enum actionResultCode
         {
            OK,
            CANCEL,
        	EXIT,
        	RESTART,
            login,
            mainMenu,
            countrySelection,
            ChangePassword,
            directDelivery,
            systemSettings,
            customerBlindAudit,
            synchronize,
            logOut,
            downloadbyTripNumber,
            PaperlessDelivery,
            downloadMyTrips,
            viewTrips,
            multipleDeliveries,
            singleDeliveryOnline,
            singleDeliveryOffline,
            plantInventory,
            shipmentControl,
            printPreview,
            singleDelivery,
            viewTranscation,
            subMenu,
            configurePrinters,
            selectAdrLanguage,
            enterRefDeliNumber,
            PREVIEW,
            selectPrintLayout,
            searchForDeliveryNumber,
            ddSubflow,
            enterTripNumber,
            selectDate,
            tripSelect,
            memoView,
            memoCreate,
            memoReply,
            tripPreview,
            selectVehicle,
            rspEnterVehicleNumber,
            beginOdometer,
            endOdometer,
            scheduleTrip,
            configform,
			configformtype,
			printerConfiguration,
            configformFinalise,
            amendLoad,
            deliveryDetails,
            tripDeliveryDetails,
            tripDeliveryProcess,
            shiftDateTime,
            tripDifot,
            addDeliveryToTrip,
            createCustomerDelivery,
            createStockDelivery,
            selectMaterialState,
            customerDetails,
            ukLifeLine,
            usHealthCare,
            InitiateCustomerBlindAudit,
            InitiateUnplannedComplaint,
            DeliveryDate,
            DirectDeliveryProcessing,
            SignaturePadProcessing,
            GoodsReceiptProcessing,
            passwordInHistory,
            AutoLogout,
            HomeCareDetails,
            questionnaireForm,
            customerHoldings,
            singleDifot,
            CryoBatchProcessing
        }

        /// <summary>
        /// Request codes identify the Android activity that returned a result; each one is the base
        /// of its flow's screen code block, for example singleDelivery 8000 covers screens 8100 to
        /// 8800.
        /// </summary>
        [FlagsAttribute]
        public enum activityRequestCode
        {
            configActivity=1000,
                loginActivity=2000,
                mainMenuActivity=3000,
            directDelivery = 4000,
            countrySelectionActivity = 5000,
                ChangePasswordActivity=6000,
                tripDeliveryActivity = 7000,
            singleDelivery = 8000,
            viewTransactions = 9000,
                ShipmentControl = 10000,
                plantInventory=11000, 
                MaterialMovement = 12000,
          configurePrinter = 13000,
          selectAdrLanguageActivity = 14000,
          /// <summary>
          /// Codes 15000 to 20000 are not used here because the cross dock, blind audit, unplanned
          /// complaint, multiple delivery and goods receipt screen blocks occupy that range.
          /// </summary>
          ugcActivity = 21000,
          EnterDeliveryNumber = 22000,
          GoodsReceiptActivity = 23000,
          CryoBatchActivity = 24000
        }

        [FlagsAttribute]
        public enum screenCodeMaterialMovement
        {
            selectMaterialMovementType = 12100,
            materialMovementDetails = 12200,
        }

        [FlagsAttribute]
        public enum screenCodePlantInventory
        {
            searchLocation = 11100,
            vendorNo = 11110,
            enterQuantity = 11120,
            plantInventory = 11130,
        }

        public enum screenCodeShipmentControl
        {
            enterShipmentNumber = 10100,
            shipmentDetails = 10200,
        }

        [FlagsAttribute]
        public enum screenCodeDirectDelivery
        {
            enterRefDeliNumber = 4100,
            enterQuantity = 4200,
            mainScreen = 4300,
            printPreview = 4400,
            printerConfiguration = 4500,
            viewDeliveryDetails = 4600,
            mainScreenNIPP = 4700
        }

    }
}
