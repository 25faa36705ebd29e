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
            // The names the main flow uses for the codes above.
            kTripDeliveryFlowDelObjScan = tripDeliveryProcess,
            kTripDeliveryFlowDelObjPropert = deliveryDetails,
            kTripDeliveryFlowDelObjPropertSec = tripDeliveryDetails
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
            CryoBatchProcessing,
            // Codes the flows, controllers and screens return besides the ones above; they follow
            // on in the same implicit numbering.
            DeliveryDownloadCancelled,
            Success,
            Back,
            CrashReport,
            ConfigurePrintOption,
            ReadMemoSelection,
            AmendDeliveryQuantityStart,
            DeliveryMemoSelection,
            ConfigurationForm,
            AddDelivery,
            MainMenu,
            InventoryCheck,
            ComplaintStart,
            ADRFormSelection,
            DataEntityUploaded,
            ACTION_RESULT_TASK_SUCCESS,
            ACTION_RESULT_TASK_CANCEL,
            ACTION_RESULT_NAVIGATE_TO_PRINT_LAYOUT,
            ACTION_RESULT_NAVIGATE_TO_PRINTER_CONFIGURATION,
            FailureOrCanceled,
            ConfigurePrinter,
            SelectPrintLayout,
            Load,
            NoError,
            BACK,
            SUBFLOW,
            TRUCK,
            DETAIL,
            ActionResultCodeDone,
            TripDeliveryDifotPage,
            HomeCareCustomerSignature,
            ActionResultCodeCustomerSign,
            ProcessActionShowCustomerSignatureForADRReport,
            ProcessActionShowDirectGoodsReceiptStockPopUp,
            ProcessActionShowBlockUnblockPopUp,
            ScheduledTrip,
            TripDeliveryProcessActivity,
            CustomerHolding,
            ViewCustomerAverage,
            InventorySubOrders,
            HomeCareCustomer,
            ExitViewTransactions,
            SelectAdrLanguage,
            PrinterConfiguration,
            PrinterConfigurationSave,
            LanguageContinue_Back,
            SkipADRPage,
            RESULT_CANCEL,
            RESULT_START_PRINT_PREVIEW,
            RESULT_START_PRINTER_SELECTION,
            TripAmendLoadRefreshActionResult,
            StartDeliveryActionResultPaperLess,
            StartDeliveryActionResultHomeCare,
            ProceedInBatch,
            EmptyCylinderVerificationStarted,
            NextStep,
            DeleteAllScanDeliveryItems,
            FinalizeSingleDelivery,
            ReturnToSingleDelivery,
            SingleDelivery,
            ASKODOMETER,
            ASKCALLCENTER,
            STAYONSAMEVIEW,
            MOVETOTRIPSELECTIONSCREEN,
            UpdateDelivery,
            OpenPrintPreviewForm,
            OpenPrinterConfigurePage,
            UpdateBreak,
            UpdateDeliveryAndPrint,
            NavigateConfigFormPage,
            resultCancelled,
            resultOK,
            resultSelectLangage,
            resultConfigurePrinter,
            resultGoToDetails,
            resultPreviewNote,
            resultShowDiFOT,
            openSingleDeliveryDetails,
            openDifot,
            configure,
            ViewMemo,
            OdometerGoBack,
            ViewTrip,
            QuestionariesDetail,
            DifotDetails,
            LifeLineUK,
            PrescriptionInformation,
            Cancelled,
            Confirm,
            AmendLoad,
            PrintPreview,
            SelectCustomer,
            PrinterConfigurator,
            Difot,
            Ushealthcare,
            Uklifeline,
            Submit,
            Activity_SelectPrintLayout,
            HomecareDetails,
            Questionaries,
            Close,
            LoadConfirmed,
            Flip,
            OdometerSubmitted,
            ViewAllTrip,
            ViewShiftEndCapture,
            ViewDashboard,
            ShowTripDeliveryListScreen,
            ShowTripIntermediatePage,
            CheckIfSerialMaterialDownlaodReq,
            SwitchToTripScreen,
            HandleCustomerInventory,
            NewInstance,
            ResetInstance,
            ok,
            back,
            ACTION_RESULT_TASK_CHANGE_ODOMETER,
            ACTION_RESULT_TASK_DONE,
            ACTION_RESULT_TASK_VIEWTRIPS_PAGE,
            ACTION_RESULT_TASK_FAILURE,
            Ok,
            Cancel,
            ToString,
            SuccessWithSignatureOnly,
            SuccessWithOutSignature,
            AlreadyCompleted,
            FinishWithResult,
            ListItemSelected,
            StartTrip,
            DeliveryDetails,
            CustomerInstruction,
            ShouldCommingOverDateChange,
            success,
            SuccessWithAlreadyCustomerSignature,
            Tank,
            RESULT_BACK,
            RESULT_START_PRINTER_CONFIGURATION,
            RESULT_FINISH,
            RESULT_TRIP_CLOSED,
            Select_ADR_Language,
            UnplannedComplaint,
            NoDelivery,
            EndOdometer,
            ConfigFormFinalizeState,
            ConfigFormSubflow,
            ConfigFormTypeVCFOnly,
            TripLoadOK,
            ConfirmShiftStartSubflow,
            SelectDateSubFlow,
            EnterTripNumberSubFlow,
            StartTripSubFlow,
            TripDeliveryDetailsSubFlow,
            AddPartsSubFlow,
            PrintOptionsSubFlow,
            AmendLoadSubFlow,
            AddDeliveryFunction,
            DoPrintSubFunction,
            CollectEmptiesFunction,
            UnplannedComplaintsSubflow,
            TripDeliverySummarySubFlow,
            EndOdometerSubflow,
            DDFormSubFunction,
            NotesSubFlow,
            Finish,
            action_result_finalisation_cancelled,
            action_result_trip_download_has_result,
            action_result_trip_back_from_trip_preview,
            action_result_tripdownload,
            SelectPrinter,
            UploadTripDeliveries,
            AdrCheck,
            SingleDeliveryOpenFB,
            CancelTripDelivery,
            CustomerPreviewInProgress,
            OtherError,
            result_change_password,
            Normal,
            DDSearch,
            ScanHandled,
            RetView,
            Finalize,
            Finished,
            PrepareADR,
            ActionScanner,
            ActionADR,
            OpenConfiguration,
            PreviewADR,
            SendeRequestForwardDirectToSeller,
            ACTION_RESULT_LNG_TERMINATE,
            ACTION_RESULT_RESTART,
            ActionResultOK,
            Login,
            PreviewNote,
            PreviewConfigForms,
            PreviewTripProcessingNote,
            ActionResultCancel,
            RefDockADR_Success,
            RefDockADR_SkipAndExit,
            Failure,
            ToSettingsPageFromHomePage,
            DeleteAppSettingsComplete,
            SuccessGoToADR,
            GoToADRActivity,
            LogoffFromAutologout,
            CancelGoToAdrActivity,
            TaskReceivedFromTDAL,
            RequestCancelled,
            RequestCancelledForMultiDropDifotSummary,
            None,
            ACTION_CANCEL,
            ACTION_COMPLETE,
            TripDeliveryView,
            Canceled,
            ActionCanceled,
            ActionSucceeded,
            ActionAborted,
            NewFileCheck,
            Audit_DELETED,
            Audit_REVIEW_PREVIEW,
            AdrLanguagePrint,
            DirectDeliveyFinalize,
            CANCELED,
            RetryPrint,
            TripPreconditionCheckCancel,
            PageBackWithoutLoad,
            DEV_SELECTION,
            BackButton,
            kGlobalCallbackGoToRootView,
            kGlobalCallbackLogOut,
            kMainMenuActivity,
            ECK_LOGIN_CONFIGURE_COUNTRY,
            ProcessExit,
            DisplatchReceiptDelivery,
            actionUserDefaultBackNavigation,
            pickUp,
            printPreviewForCrossDock,
            printPreviewForOrderReconciliation,
            printerConfigurationFromTDGPrintPreview,
            GD_Shift_StatusCaptured_Successfully,
            FAIL,
            Rspexit,
            WatermarkResult,
            Error,
            // The names the main flow and its screens use for the codes above.
            RESULT_OK = OK,
            // A paperless (RSP) trip started from the trip preview with nothing more to ask (the
            // trip controller's Success) goes on to its schedule.
            RESULT_START_TRIP_SCHEDULING = Success,
            kSubMenuShipmentProcess = subMenu,
            ECK_MAINMENU_LOGOUT = login,
            kMainMenuDirectDelivery = directDelivery,
            kMainMenuChangePassword = ChangePassword,
            kMainMenuTransactionMonitor = downloadbyTripNumber,
            kMainMenuMixedDelivery = downloadMyTrips,
            kMainMenuProcessDirectDelivery = viewTrips,
            kMainMenuSingleDelivery = singleDelivery,
            kMainMenuGoodsReceipt = GoodsReceiptProcessing,
            kMainMenuMultipleDelivery = multipleDeliveries,
            kSubMenuReturnToMainMenu = mainMenu,
            // The home screen's drawer: settings open the printer configuration, ADR languages the
            // ADR language selection.
            kMainMenuConfigurePrinter = ToSettingsPageFromHomePage,
            kMainMenuMMStartActivityPlantInventoryScreen = plantInventory,
            kSelectLanguage = GoToADRActivity,
            kMainMenuPaperlessDelivery = PaperlessDelivery,
            kMainMenuMobileSignaturePad = SignaturePadProcessing,
            kMainMenuCryoBatch = CryoBatchProcessing,
            kMainMenuLogout = login,
            kLoginSuccessful = Ok,
            ECK_LOGIN_USER_EXPIRED = result_change_password,
            kChangePassworddSucceeded = Normal,
            ECK_CHANGE_PASSWORD_SKIP = Login,
            kSelectCountrySuccessful = Success,
            kGlobalCallbackGoBack = ACTION_COMPLETE,
            // The trip controller's "trip downloaded" result, which the trip flow takes as OK.
            action_result_ok = OK,
            // The trip selection's results (TripDeliveryController.CustomerInfoAndTripSelection), as the trip flow's trip list
            // state takes them: ADR report, back to the date, the home menu or the trip number,
            // the list after a delete, begin odometer, the running trip's deliveries, the trip's
            // memos, the trip preview.
            screen_21 = TripLoadOK,
            screen_13 = SelectDateSubFlow,
            screen_12 = Cancel,
            screen_30 = EnterTripNumberSubFlow,
            screen_15 = TripsView,
            screen_18 = BeginOdometerSubflow,
            screen_20 = ConfirmFinalSubFlow,
            screen_22 = HandleMemoSubFlow,
            screen_24 = TripPreview,
            // The trip flow's names for the trip screens' codes above.
            TripPreview = tripPreview,
            TripsView = tripSelect,
            HandleMemoSubFlow = memoView,
            CreateMemoSubFlow = memoCreate,
            ReplySubflow = memoReply,
            ConfirmFinalSubFlow = scheduleTrip,
            SelectVehicleSubFlow = selectVehicle,
            RSPEnterVehicleNumberSubFlow = rspEnterVehicleNumber,
            BeginOdometerSubflow = beginOdometer,
            // The trip preview's results once the trip has started: the vehicle, the RSP vehicle,
            // the begin odometer, the shift start.
            successWithEnterVehicle = selectVehicle,
            successWithRSPTrip = rspEnterVehicleNumber,
            successWithAskOdometer = beginOdometer,
            successWithCaptureShiftDateTime = ConfirmShiftStartSubflow,
            // The begin odometer's results, as its flow state takes them: the trip's deliveries,
            // the shift time, back.
            action_result_begin_odometer_ok = ViewTrip,
            action_result_driver_stop_time = ViewShiftEndCapture,
            action_result_begin_odmemetr_cancel = Close,
            // The shift start's result: the trip's to-do list (the schedule), as the shift states take it.
            ShowTripToDoListScreen = ACTION_RESULT_TASK_DONE,
            // The trip schedule's start of a delivery: its processing screen.
            ActionResultHomeCareOrderList = TripDeliverySummarySubFlow,
            // The plant inventory controller's results, under the names its flow reads them.
            ACTION_RESULT_OK = ACTION_RESULT_TASK_SUCCESS,
            ACTION_RESULT_CANCEL = ACTION_RESULT_TASK_CANCEL,
            // The goods receipt controller's result for leaving the receipt screen.
            kGoodsReceiptReturnToSummaryView = DataEntityUploaded,
            // The material movement screens' results, under the names its flow reads them.
            SUCCESS = FORWARD,
            GoBack = BACK,
            // The shipment processing screen's result for leaving without finishing.
            ClearContext = BACK,
            // A delivery's details, from the trip schedule, from the trip preview and as the
            // paperless flow takes them: the trip flow's code for its delivery details.
            ActionResultDeliveryDetail = TripDeliveryDetailsSubFlow,
            SuccessWithShortageOverAge = TripDeliveryDetailsSubFlow,
            RESULT_DELIVERY_DETAILS = TripDeliveryDetailsSubFlow,
            // A paperless trip's delivery started from its schedule: the paperless direct delivery.
            RESULT_MANUAL_DELIVERY = StartDeliveryActionResultPaperLess,
            // The direct delivery controller's "go on" (its screens' next step), as the direct
            // delivery flow (Success) and the paperless flow (FORWARD) take it.
            NextState = Success,
            FORWARD = Success,
            // The signature pad controller's hand-over to the receipt layout choice, as the signature
            // pad flow's capture state takes it.
            SubFlow = PrepareADR,
            // The trip selection screen's ADR events, as the trip controller's trip selection takes them.
            ADROptionsSelected = 87,
            ADRKeyEnabled = 100,
            PrintADRReport = 101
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
          CryoBatchActivity = 24000,
            // The names the main flow uses for the codes above; 19000 is the base of the multiple delivery screens.
            kLoginActivity = loginActivity,
            kMainMenu = mainMenuActivity,
            kMainMenuActivity = mainMenuActivity,
            kCountrySelectActivity = countrySelectionActivity,
            kMainMenuChangePassword = ChangePasswordActivity,
            kTripDeliveryFlowMenu = tripDeliveryActivity,
            kSingleDeliveryFlow = singleDelivery,
            kViewTransactionFlow = viewTransactions,
            kShipmentControlFlowMenu = ShipmentControl,
            ECK_SHIPMENT_CONTROL_FLOW_WORKFLOW = ShipmentControl,
            kPlantInventoryFlow = plantInventory,
            kMainMenuMaterialMovementFlow = MaterialMovement,
            kGoodsReceiptFlow = GoodsReceiptActivity,
            kMultipleDeliveryFlow = 19000
        }

        /// <summary>
        /// The process a dialog fragment reports its result for, as the fragment's owner tells its
        /// senders apart.
        /// </summary>
        public static class processFlowID
        {
            public const int DirectDelivery = (int)activityRequestCode.directDelivery;
        }

        /// <summary>
        /// How a dialog fragment was closed: its input accepted, or the dialog cancelled.
        /// </summary>
        public static class fragmentResultCode
        {
            public const int ACCEPTED = 0;
            public const int REJECTED = 1;
        }

        /// <summary>
        /// The plant inventory controller's quantity (2) and non-serialized material (4) views, by
        /// the names their screens use (PlantInventoryController.Views).
        /// </summary>
        public enum InteractionName
        {
            EnterQuantity = 2,
            EnterMaterialNumber = 4
        }

        /// <summary>
        /// Events of those views, as the plant inventory controller's user events: Submit 0,
        /// ProcessNiccMaterial 5, ProcessNippMaterial 6, MaterialFocusChange 9 (the material field
        /// left), UnKnownMaterial 10; GetQuantity is what the quantity screen asks
        /// GetInteractionData for.
        /// </summary>
        public enum ActionName
        {
            UISubmit = 0,
            ManualSubmit = 5,
            GetQuantity = 0,
            UIClosed = 9,
            VerifyNippMatieral = 6,
            PISelectPopupOk = 10
        }

        /// <summary>
        /// Controller ids the main flow gives its own screens (the numbers of their
        /// LNGControllerFactory.Controllers members: Login 1, Country 9, ChangePassword 10,
        /// GoodsRecepit 17).
        /// </summary>
        public enum screenCodeLogin
        {
            kLoginActivity = 1
        }

        public enum screenCodeCountrySelect
        {
            kCountrySelectActivity = 9
        }

        public enum screenCodeMainMenu
        {
            kChangePasswordActivity = 10
        }

        public enum screenCodeGoodsReceipt
        {
            kGoodsReceiptActivity = 17
        }

        [FlagsAttribute]
        public enum screenCodeMaterialMovement
        {
            selectMaterialMovementType = 12100,
            materialMovementDetails = 12200,
            // The names the main flow uses for the codes above.
            kMaterialMovementFlowMenu = selectMaterialMovementType,
            kMaterialMovementFlowLocationScan = materialMovementDetails
        }

        [FlagsAttribute]
        public enum screenCodePlantInventory
        {
            searchLocation = 11100,
            vendorNo = 11110,
            enterQuantity = 11120,
            plantInventory = 11130,
            // The names the main flow uses for the codes above.
            kPlantInventoryScanActivity = plantInventory,
            kPlantInventoryGoodsIssueScanActivity = enterQuantity
        }

        public enum screenCodeShipmentControl
        {
            enterShipmentNumber = 10100,
            shipmentDetails = 10200,
            // The names the main flow uses for the codes above.
            kShipmentControlFlowCarrier = enterShipmentNumber,
            kShipmentControlFlowQuantity = shipmentDetails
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

        /// <summary>
        /// Actions a screen asks its controller to process (the "what" of ProcessUserEvent); a block of its own so that they never equal a requestContextData value.
        /// </summary>
        public enum processAction
        {
            processActionCreateDelivery = 1000,
            processActionTripDeliveryLoadingService,
            processActionAddICCBarcodeFromList,
            processActionCreateOrUpdateDelivery,
            processActionFindServiceMaterials,
            processActionShowQuestionnaire,
            processActionDialogFragment,
            processActionConcentrator,
            processActionConfirm,
            processActionNICCBatchImage,
            processActionActualItem_BeforeDelete,
            processAction_BreakPalletForBlockAndRecall,
            processActionCancelOrRetour,
            processActionNoConfirm,
            processActionTempBarcode,
            processActionBatchManagement,
            processActionAddSupply,
            processActionAddBarcode,
            processActionAccuracycheating,
            processAction_DataAccuracyCheckForHU,
            processActionUpdateDelivery,
            processActionCheckAccuracy,
            processActionicc,
            processActionAddMaterial,
            processActionMeterReading,
            processActionBarcodeScan,
            ProcessActionFindMaterial,
            ProcessActionTripDeliveryDocumentPopulated,
            processActionAddMaterialFromList,
            processActionDelItemFromList,
            processActionDeleteListItems,
            processActionDeletePalletItem,
            processAction_DeleteActualitemFromHU,
            processActionFinalize,
            ProcessImageSelfieProcess,
            processActionQueryAction,
            DecisionTripDifot,
            processActionCancel_RetourReasonCode,
            ProcessActionTripDeliveryCustomerSignature,
            processActionfinaliseBtn,
            processActionFinalizeForPalletrProcessing,
            processActionyes,
            processActionno,
            ProcessActionAlertDialogueYesForADRPrinting,
            processActionPrinter,
            ProcessActionShowSignatureForCustomerTripDelivery,
            ProcessActionResetTripDelivery,
            ProcessActionDirectGoodsReceipt,
            ProcessActionBlock,
            processActionYesReasonCode,
            processActionGetReasonCode,
            ProcessActionSaveNiccBatch,
            ProcessActionDeviatePrintPreview,
            ProcessActionTripYes,
            ProcessActionTripNo,
            ProcessActionisLimaSynchronizable,
            ProcessActionSavingDriverSignature,
            ProcessActionUpdateHUActualQuantity
        }

        /// <summary>
        /// Data a screen asks its controller for (the "what" of ProcessUserEvent and GetInteractionData).
        /// </summary>
        public enum requestContextData
        {
            AuxillaryMenu = 2000,
            TripDetail,
            BurgerMenu,
            Restore,
            UploadTrip,
            PrintDelivery,
            CheckConnectivity,
            TripOverview,
            FinalizeTrip,
            DeliveryListLoadScreen,
            CustomerInstructions,
            PrintTripADR,
            DeliveryADRForm,
            DeliveryWithoutScan
        }

        /// <summary>
        /// Process a screen is shown for, passed to DisplayScreen as its controller id: each value is
        /// the number of the LNGControllerFactory.Controllers member whose controller the screen
        /// drives (Home 2, DirectDelivery 3, SingleDelivery 7, ShipmentControl 12,
        /// MaterialMovement 13).
        /// </summary>
        public enum actionResults
        {
            PAPERLESSDELIVERY = 3,
            SHIPMENTCONTROL = 12,
            DELIVERY = 7,
            MOBILE = 2,
            MATERIALMOVEMENT = 13
        }

        /// <summary>
        /// Menu a screen is opened from, passed to DisplayScreen as its controller id: the number of
        /// the LNGControllerFactory.Controllers member (TripDelivery 6, ViewTransactions 8).
        /// </summary>
        public enum menuType
        {
            TripdeliveryProcess = 6,
            ViewTransactions = 8
        }

        /// <summary>
        /// Request codes of screens shown by the trip delivery and view transaction flows. Each is the screen code of its screen.
        /// </summary>
        public enum RequestCode
        {
            HomeCareDetailsActivity = screenCodeTripDelivery.homeCareDetails,
            CustomerHoldingActivity = screenCodeTripDelivery.customerHoldings,
            ViewTransactions = ScreenViewTransaction.ViewTransaction,
            ViewTransPrinterConfig = ScreenViewTransaction.PrinterConfiguration,
            SelectADRlanguage = activityRequestCode.selectAdrLanguageActivity,
            UnplannedComplaintFinalizeActivity = ScreenCodeUnplannedcomplaintProcess.UnplannedComplaintFinalize,
            UnplannedComplaint_customerSignatureCapture = ScreenCodeUnplannedcomplaintProcess.UnplannedComplaintCustomerSignature,
            TripPrintPreviewActivity = screenCodeTripDelivery.tripDeliveryProcess + 10
        }

        /// <summary>
        /// Process flows a controller hands on to; stored in the controller context by name.
        /// </summary>
        public enum ProcessFlows
        {
            Download,
            ADRReportNG,
            TripDeliveryNG
        }

        /// <summary>
        /// Screens of trip delivery processing that a screen reports itself as.
        /// </summary>
        public enum screenCode
        {
            // The amend load state's codes: back to the trip schedule, or on to the processing.
            TripDeliveryMainView = actionResultCode.ViewTrip,
            ManuallyAddMaterials = actionResultCode.LoadConfirmed
        }

        /// <summary>
        /// Outcome of a process a screen reports to its controller.
        /// </summary>
        public enum ProcessStatus
        {
            Successful
        }

        /// <summary>
        /// Layout a view is extended as.
        /// </summary>
        public enum viewExtension
        {
            linear
        }

        /// <summary>
        /// Processes whose screens address their controller by process ("who").
        /// </summary>
        public enum processType
        {
            StreetFilling = 600
        }

        /// <summary>
        /// Key under which a screen passes its input mode to the controller.
        /// </summary>
        public const string inputMode = "Mode";

        /// <summary>
        /// Keys of the purchase order number screen's data: the number, and the message of a
        /// rejected one.
        /// </summary>
        public const string PurchaseOrderNumber = "PurchaseOrderNumber";
        public const string ErrorMsg = "ErrorMsg";

        /// <summary>
        /// Keys and modes of the multiple delivery due list's data.
        /// </summary>
        public const string Mode = "Mode";
        public const string DeliveryNumber = "DeliveryNumber";
        public const string DeliveryItem = "DeliveryItem";
        public const string DeliveryItems = "DeliveryItems";
        public const string ModelItems = "ModelItems";
        public const string ChangeStatus = "ChangeStatus";
        public const string DeleteADR = "DeleteADR";
        public const string DeleteDelivery = "DeleteDelivery";
        public const string UploadDelivery = "UploadDelivery";

        /// <summary>
        /// Keys of the configurable forms' data: the form type chosen, the form shown and
        /// answered, and the receiver's signature on its finalise screen (the receiver name under
        /// the controller's spelling).
        /// </summary>
        public const string Title = "Title";
        public const string TypeCode = "TypeCode";
        public const string CustomerName = "CustomerName";
        public const string AccountNumber = "AccountNumber";
        public const string FormData = "FormData";
        public const string FormResponse = "FormResponse";
        public const string Comment = "Comment";
        public const string ReceiverName = "RecieverName";
        public const string SignIsBlank = "SignIsBlank";
        public const string SignPoints = "SignPoints";
        public const string Bitmap = "Bitmap";
        public const string BitmapData = "BitmapData";

        /// <summary>
        /// Context slots (SetContext/GetContext) that tell the next flow step what to do.
        /// </summary>
        public const int nextStepAction = 9001;
        public const int nextStepType = 9002;

    }
}
