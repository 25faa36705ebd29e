namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The screens of the trip and multi-drop flows that name their controller's views by these
    /// codes: trip selection, its list item click, the trip DIFOT summary and the UK life line form
    /// of the trip controller, and the multi-drop DIFOT summary of the single delivery controller.
    /// </summary>
    public enum InteractionTypeCodes
    {
        TripSelectionActivity = (int)TripDeliveryController.TripViews.TripSelection,
        OnItemClickTripSelectionActivity = 5,
        DifotSummeryActivity = (int)TripDeliveryController.TripViews.DifotSummery,
        UKLifeLineForm = (int)TripDeliveryController.TripViews.UkLifeLine,
        MultiDropDifotSummeryActivity = (int)SingleDeliveryController.Interaction.ProcessDIFOTSummary
    }
}
