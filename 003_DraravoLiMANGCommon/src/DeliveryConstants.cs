namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// The status letters a delivery of a trip goes through, as the trip controller sets and sorts
    /// them: "U" not started, "P" in process, "D" delivered, "S" synchronised with the backend.
    /// </summary>
    public static class DeliveryConstants
    {
        public const string NOT_STARTED_DELIVERY_STATUS = "U";

        public const string DELIVERY_IN_PROCESS = "P";

        public const string DELIVERED_OR_COMPLETED_DELIVERY_STATUS = "D";

        public const string UPLOADED_DELIVERY_STATUS = "S";
    }
}
