namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Process-wide state of the paperless delivery being processed, reached through Instance: its
    /// delivery number and planned supply and return quantities.
    /// </summary>
    public sealed class PaperlessDeliveryInfo
    {
        private static readonly object Padlock = new object();
        private static PaperlessDeliveryInfo instance;

        private PaperlessDeliveryInfo()
        {
        }

        public static PaperlessDeliveryInfo Instance
        {
            get
            {
                lock (Padlock)
                {
                    if (instance == null)
                    {
                        instance = new PaperlessDeliveryInfo();
                    }
                    return instance;
                }
            }
        }

        public string DeliveryNumber { get; set; }
        public string PlannedSupQty { get; set; }
        public string PlannedRetQty { get; set; }
    }
}
