namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Context slots (ILNGController.SetContext/GetContext) a controller keeps for the flow: the
    /// result of the last action, the sub-flow to go on with and the delivery being worked on.
    /// </summary>
    public static class ContextID
    {
        public const int ActionResultData = 9401;
        public const int SubFlowValue = 9402;
        public const int DeliveryID = 9403;
    }
}
