namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The flows a trip menu entry starts, as the trip controller names them (its menu flows and
    /// the owners of their results).
    /// </summary>
    public static class RouteConstants
    {
        public const string TDGPREVIEW = "TdgPreviewFlowCtrl";

        public const string TRIPCOMPLETE = "TripCompleteFlowCtrl";

        public const string SYNCHRENIZEFLOW = "SynchronizeFlowCtrl";

        public const string STARTDELIVERY = "StartDelivery";
    }
}
