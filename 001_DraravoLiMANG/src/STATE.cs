/*
 * Holds the constant names of the flow states. Each name joins a fixed namespace prefix to a state
 * class name taken with nameof, so the states' names stay in step with their class names.
 */
namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Names of the flow states that SwitchToState finds them by: each equals the state's full type
    /// name, the key StateMachineEngine.AddState registers a state under.
    /// </summary>
    public static class STATE
    {
        /// <summary>
        /// nameof yields only the simple class name, so this evaluates to
        /// "Draravo.LiMA_NG.EnterTripNumberState". Renaming a state class updates its string, but
        /// the prefix is typed by hand and stays fixed if a class moves to another namespace.
        /// </summary>
        public const string ENTER_TRIP_NUMBER_STATE = "Draravo.LiMA_NG." + nameof(EnterTripNumberState);
        public const string SELECT_DATE_STATE = "Draravo.LiMA_NG." + nameof(SelectDateState);
        public const string VIEW_TRIPS_STATE = "Draravo.LiMA_NG." + nameof(ViewTripsState);
        public const string BEGIN_ODOMETER_STATE = "Draravo.LiMA_NG." + nameof(BeginOdometerState);
        public const string SCHDULE_TRIP_STATE = "Draravo.LiMA_NG." + nameof(SchduleTripState);
        public const string CONFIG_FORM_TYPE_STATE = "Draravo.LiMA_NG." + nameof(ConfigFormTypeState);
        public const string TRIP_DELIVERY_PROCESS_STATE = "Draravo.LiMA_NG." + nameof(TripDeliveryProcessState);
        /// <summary>
        /// Same pattern for the states behind REQUEST_CODE's plant inventory codes.
        /// </summary>
        public const string SEARCH_LOCATION_STATE = "Draravo.LiMA_NG." + nameof(SearchLocationState);
        public const string VENDOR_NUMBER_STATE = "Draravo.LiMA_NG." + nameof(VendorNumberState);
        public const string ENTER_QUANTITY_STATE = "Draravo.LiMA_NG." + nameof(EnterQuantityState);
        public const string PLANT_INVENTORY_MAIN_STATE = "Draravo.LiMA_NG." + nameof(PlantInventoryMainState);
        public const string DELIVERY_NUMBER_CAPTURE_STATE = "Draravo.LiMA_NG." + nameof(DeliveryNumberCaptureState);
        public const string PROCESSING_SCREEN_STATE = "Draravo.LiMA_NG." + nameof(ProcessingScreenState);
    }
}
