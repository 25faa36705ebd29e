namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// How a screen asks its controller for its data: to show it, or to edit it.
    /// </summary>
    public static class AppViews
    {
        public enum ViewModes
        {
            View,
            // The shift screens' ask for the trip: what the trip controller gives it under.
            Edit = (int)TripDeliveryController.TripInteractions.DeliveryToSap
        }
    }
}
