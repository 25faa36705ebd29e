namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Context slots (ILNGController.SetContext/GetContext) a controller keeps for the flow: the
    /// result of the last action, the sub-flow to go on with and the delivery being worked on.
    /// </summary>
    public static class ContextID
    {
        // The print layout screen (SelectADRLanguageActivity) reads the sub-flow value as the layout
        // type to choose and the action result data as the screen it was opened from.
        public const int ActionResultData = (int)ProcessFlowConstants.actionResultCode.DirectDeliveyFinalize;
        public const int SubFlowValue = (int)ProcessFlowConstants.actionResultCode.AdrLanguagePrint;
        public const int DeliveryID = 9403;
    }
}
