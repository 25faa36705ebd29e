namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Numeric values are fixed explicitly because they are what gets stored.
    /// </summary>
    public enum EventType
    {
        TripStart = 1,

        TripEnd = 2,

        DeliveryStart = 3,

        DeliveryEnd = 4,

        GeoLocationCode = 5,
        EventFromMobile,
        SwitchToCurrentActivity,
        SwitchToTripView,
        UpdatePumpStatus,
        // the names other callers use for the members above
        DriverTripStart = TripStart,
        TripComplete = TripEnd
    }
}
