using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// The names the trip screens (005) use for the codes ProcessUserEvent, ValidateUserInput and
    /// GetInteractionData of this controller dispatch on: each member is the code of the screen or
    /// of the event the controller handles for it.
    /// </summary>
    public partial class TripDeliveryController
    {
        /// <summary>
        /// The screen ("who") codes of ProcessUserEvent.
        /// </summary>
        public enum TripViews
        {
            EnterTripNumber = 0,
            BeginOdometer = 1,
            TripSelection = 2,
            EndOdometer = 3,
            TripPreview = 4,
            TripDeliveryDetails = 5,
            SelectVehicle = 6,
            AmendLoad = 7,
            ScheduleTrip = 8,
            ConfigureFormType = 9,
            ConfigForm = 10,
            ConfigFormFinalise = 11,
            MemoCreate = 12,
            UkLifeLine = 13,
            UsHealthCare = 14,
            AddDelivery = 15,
            CreateManualCustomerView = 16,
            CreateWCView = 17,
            CustomerDetails = 18,
            MemoReply = 19,
            TripDeliveryProcessing = 20,
            MemoView = 21,
            SelectDate = 22,
            ChangePurchaseOrder = 23,
            AddICCItemManually = 24,
            AddMaterial = 25,
            SelectMaterial = 26,
            ComplaintCode = 27,
            DifotSummery = 29,
            ACT_SHIFT_DT = 35,
            ACT_SHIFT_STATUS_DT = 36,
            QuestionnaireForm = 37,
            ACT_CUSTOMER_HOLDING = 38,
            HomeCareDetails = 39,
            RSPTripEnterVehicle = 41
        }

        public enum State
        {
            EnterTripNo = (int)TripViews.EnterTripNumber
        }

        public enum Triesbydate
        {
            ValidateDate = (int)TripViews.SelectDate
        }

        public enum TripDeliveryScreenId
        {
            TripDeliveryDetailScreenId = (int)TripViews.TripDeliveryDetails
        }

        public enum UserEvent
        {
            AddTrip = (int)TripViews.AddDelivery
        }

        /// <summary>
        /// Events of the customer holdings (38) and shift capture (35, 36) screens.
        /// </summary>
        public enum UserActions
        {
            ShiftDateTimeCaptured = 0,
            GoBack = 20,
            ShowNext = 24,
            ConfirmShift = 88,
            CBA_CLICKED = 99
        }

        /// <summary>
        /// Events of the odometer screens (1, 3).
        /// </summary>
        public enum TripActions
        {
            CaptureOdometer = (int)Request.OK,
            InitiateTrip = (int)Request.OK,
            Default = (int)Request.OK
        }

        /// <summary>
        /// Data the odometer screens ask GetInteractionData for.
        /// </summary>
        public enum TripInteractions
        {
            // The trip's details (with its odometer readings), as the controller answers "what" 2.
            DeliveryToSap = 2
        }

        /// <summary>
        /// Events of the enter trip number (0) and select date (22) screens.
        /// </summary>
        public enum EventDescription
        {
            ContinueToNext = (int)Request.RequestConnectivity,
            ValidateTrip = (int)Request.DownloadTrip,
            ADRCheckForUnPrintedReport = (int)Request.ProcessMemoTChkADR,
            SelectADRLanugaes = (int)Request.PrintADRReport,
            PrintADRReport = (int)Request.PrintADRFromEnterTrip,
            ValidateEnteredDate = 0
        }

        /// <summary>
        /// Events of the add delivery to trip screen (15).
        /// </summary>
        public enum RequestEvent
        {
            CheckDataSource = (int)AndroidBindingManager.RESPONSE_CODE.VIEW_CREATED,
            StartProcess = (int)ViewManager.RESPONSE_CODE.ON_SUBMIT_CLICKED,
            DeliverydirectionChoosen = (int)AndroidBindingManager.RESPONSE_CODE.MESSAGEBOX_RESULT
        }

        /// <summary>
        /// Events of the schedule trip screen (8); their names are also the owners of the results
        /// that ask for them.
        /// </summary>
        public enum TripDeliveryEvents
        {
            GetMenuItems = (int)ProcessFlowConstants.requestContextData.AuxillaryMenu,
            RefreshMenuItems = (int)ProcessFlowConstants.requestContextData.TripDetail,
            ProcessMenuItemSelection = (int)ProcessFlowConstants.requestContextData.BurgerMenu,
            RestoreOrCancelDelivery = (int)ProcessFlowConstants.requestContextData.Restore,
            UploadDelivery = (int)ProcessFlowConstants.requestContextData.UploadTrip,
            PrintDelivery = (int)ProcessFlowConstants.requestContextData.PrintDelivery,
            ProcessToProcessingScreen = (int)ProcessFlowConstants.requestContextData.TripOverview,
            FinaliseTrip = (int)ProcessFlowConstants.requestContextData.FinalizeTrip,
            NavigateToDeliveryDetails = (int)ProcessFlowConstants.requestContextData.DeliveryListLoadScreen,
            GetCustomerDetails = (int)ProcessFlowConstants.requestContextData.CustomerInstructions,
            PrintTripADR = (int)ProcessFlowConstants.requestContextData.PrintTripADR,
            PrintDeliveryADR = (int)ProcessFlowConstants.requestContextData.DeliveryADRForm,
            FinalizeDelivery = (int)ProcessFlowConstants.requestContextData.DeliveryWithoutScan,
            CheckConnectivity = (int)ProcessFlowConstants.requestContextData.CheckConnectivity,
            /// <summary>
            /// Not an event: the screen code under which GetInteractionData gives the trip's
            /// deliveries.
            /// </summary>
            GetTripData = (int)UIView.TripMemoListView
        }

        /// <summary>
        /// Events of the configuration form screens (9, 10, 11), given as numbers as the screens
        /// pass them.
        /// </summary>
        public static class TripUserEvents
        {
            public const int ViewFormList = (int)ViewEvent.ActionEvents.shouSPlashScreen;
            public const int SelectedForm = (int)ViewEvent.ActionEvents.ConfigFormDeliveryTypeSelected;
            public const int HandleConfigForm = (int)ViewEvent.ActionEvents.Submit;
            public const int Print = (int)ViewEvent.ActionEvents.Print;
            public const int PrintForm = (int)ViewEvent.ActionEvents.Print;
            public const int PrintFormInMenuClick = (int)ViewEvent.ActionEvents.PrintPreview;
        }

        /// <summary>
        /// Events of the trip delivery details screen (5).
        /// </summary>
        public enum TripDeliveryEvent
        {
            OnTripDetailsLoad = (int)TripDeliveryProccessUI.OptionsMenu,
            OnTripDetailsBackClick = (int)ProcessFlowConstants.actionResultCode.AlreadyCompleted
        }

        /// <summary>
        /// Groups of the trip delivery details list.
        /// </summary>
        public enum TripDetailsScreenGroup
        {
            ICC,
            NICC
        }

        /// <summary>
        /// Events of the US health care screen (14): the form is saved, or closed with back.
        /// </summary>
        public enum EventConstants
        {
            USHealthCareFormFlow = 0
        }

        /// <summary>
        /// Key of the trip in the data GetInteractionData gives the odometer and shift screens.
        /// </summary>
        public const string DATA_TYPE_TRIP_DELIVERY_DETAILS = "TripDeliveryDetails";

        public const int USHEALTHCAREFORMPOPUPCLOSE = (int)AndroidBindingManager.RESPONSE_CODE.BACK_PRESSED;
    }
}
