namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Keys of the dictionaries the controllers hand to the screens and take from them.
    /// </summary>
    public static class DataKeys
    {
        public const string DeliveryData = "DeliveryData";

        public const string TripDeliveryDetails = "TripDeliveryDetails";

        public const string ReasonCode = "ReasonCode";

        public const string TripNumber = "TripNumber";

        public const string DeliveryNumber = "DeliveryNumber";

        public const string IsCanceled = "IsCanceled";

        public const string Message = "message";

        public const string Quantity = "Quantity";
    }
}
