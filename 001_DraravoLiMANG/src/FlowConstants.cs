using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Request codes of the trip delivery screens: each is the screen's code in ProcessFlowConstants.
    /// </summary>
    public static class ReqCodes
    {
        public const int EnterTripNumberView = (int)ProcessFlowConstants.screenCodeTripDelivery.enterTripNumber;
        public const int SelectDateView = (int)ProcessFlowConstants.screenCodeTripDelivery.selectDate;
        public const int ViewTripsView = (int)ProcessFlowConstants.screenCodeTripDelivery.tripSelect;
        public const int TripMemoViewView = (int)ProcessFlowConstants.screenCodeTripDelivery.memoView;
        public const int TripPreview = (int)ProcessFlowConstants.screenCodeTripDelivery.tripPreview;
        public const int SelectVehicleView = (int)ProcessFlowConstants.screenCodeTripDelivery.selectVehicle;
        public const int RSPEnterVehicleNumberView = (int)ProcessFlowConstants.screenCodeTripDelivery.rspEnterVehicleNumber;
        public const int SchduleTripView = (int)ProcessFlowConstants.screenCodeTripDelivery.scheduleTrip;
        public const int ConfigFormType = (int)ProcessFlowConstants.screenCodeTripDelivery.configformtype;
        public const int TripDeliveryDetailsView = (int)ProcessFlowConstants.screenCodeTripDelivery.tripDeliveryDetails;
        public const int DifotSummerySubmitView = (int)ProcessFlowConstants.screenCodeTripDelivery.tripDifot;
        public const int TripCustomerDetailsView = (int)ProcessFlowConstants.screenCodeTripDelivery.customerDetails;
    }

    /// <summary>
    /// Request codes of the customer inventory (blind audit) and paperless delivery screens.
    /// </summary>
    public enum ActivityRequestCode
    {
        AUDIT_INITIAL_SCREEN = ProcessFlowConstants.ScreenCodeCustomerBlindAudit.InitiateCustomerBlindAudit,
        AUDIT_PROCESSING_SCREEN = ProcessFlowConstants.ScreenCodeCustomerBlindAudit.CustomerBlindAuditProcessing,
        AUDIT_NIPP_PROCESSING_SCREEN = ProcessFlowConstants.ScreenCodeCustomerBlindAudit.CustomerInventoryProcessing,
        AUDIT_LISTING_SUMMARY = ProcessFlowConstants.ScreenCodeCustomerBlindAudit.CustomerBlindAuditListingSummary,
        AUDIT_ENTER_INVENTORY_QUANTITY = ProcessFlowConstants.ScreenCodeCustomerBlindAudit.CustomerQuantity,
        AUDIT_FINALIZE_SCREEN = ProcessFlowConstants.ScreenCodeCustomerBlindAudit.FinalizeCustomerBlindAudit,
        AUDIT_PRINT_CONFIG_SCREEN = ProcessFlowConstants.ScreenCodeCustomerBlindAudit.PrinterConfiguration,
        AUDIT_PREVIEW_SCREEN = ProcessFlowConstants.ScreenCodeCustomerBlindAudit.PrintPreview,
        ENTER_TRIP_NUMBER_SCREEN = ProcessFlowConstants.screenCodeTripDelivery.enterTripNumber,
        TRIP_PREVIEW_SCREEN = ProcessFlowConstants.screenCodeTripDelivery.tripPreview,
        DELIVERY_DETAILS_SCREEN = ProcessFlowConstants.screenCodeTripDelivery.deliveryDetails,
        SCHDULE_TRIP_SCREEN = ProcessFlowConstants.screenCodeTripDelivery.scheduleTrip
    }

    /// <summary>
    /// Passed to DisplayScreen as the controller id (LNGControllerFactory.Controllers): the customer
    /// inventory screens run without the action bar's context mode on the customer inventory
    /// controller, the paperless delivery's trip screens close it and run on the trip delivery one.
    /// </summary>
    public enum ActionBarModeConstants
    {
        CONTEXT_ACTION_MODE_OFF = LNGControllerFactory.Controllers.CustomerInventory,
        CONTEXT_ACTION_MODE_CLOSE = LNGControllerFactory.Controllers.TripDelivery
    }

    /// <summary>
    /// The trip delivery screens' controller id, passed to DisplayScreen.
    /// </summary>
    public static class LNGDataConstants
    {
        public const int TripDeliveryControllerID = (int)LNGControllerFactory.Controllers.TripDelivery;
    }

    /// <summary>
    /// Events a state passes on in its StateMachineEventArgs.
    /// </summary>
    public static class BundleConstants
    {
        public const string ShowPrintLayoutView = "ShowPrintLayoutView";
    }

    /// <summary>
    /// Keys of the result bundle a screen returns to its flow.
    /// </summary>
    public static class LNGEventBundle
    {
        public const string BUNDLE_KEY_IS_MAIN_MENU = "IsMainMenu";
    }

    /// <summary>
    /// Texts the controllers and flows use as keys and values.
    /// </summary>
    public static class Strings
    {
        public const string YesString = Constants.ConfigValue.Yes;
        public const string DelimiterString = "Delimiter";
        public const string InteractionCountries = "Countries";
        public const string InteractionLastCountry = "LastCountry";
    }

    /// <summary>
    /// Configuration paths (section\key) the direct delivery flow reads.
    /// </summary>
    public static class ConfigurationKeys
    {
        public const string AskForQuantityDelivery = "DeliverCylinder\\" + Constants.KeyCode.AskForQuantityDelivery;
        public const string AskForQuantityReturn = "DeliverCylinder\\" + Constants.KeyCode.AskForQuantityReturn;
    }
}
