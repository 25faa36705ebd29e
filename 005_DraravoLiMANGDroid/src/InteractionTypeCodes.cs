namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The screens of the trip and multi-drop flows that name their controller's views by these
    /// codes: trip selection, its list item click and the UK life line form of the trip controller,
    /// and the DIFOT summary, which the single delivery controller and (for a trip, multi-drop) the
    /// trip controller answer under the single delivery controller's DIFOT summary code.
    /// </summary>
    public enum InteractionTypeCodes
    {
        TripSelectionActivity = (int)TripDeliveryController.TripViews.TripSelection,
        OnItemClickTripSelectionActivity = 5,
        DifotSummeryActivity = (int)SingleDeliveryController.Interaction.ProcessDIFOTSummary,
        UKLifeLineForm = (int)TripDeliveryController.TripViews.UkLifeLine,
        MultiDropDifotSummeryActivity = (int)SingleDeliveryController.Interaction.ProcessDIFOTSummary
    }
}
