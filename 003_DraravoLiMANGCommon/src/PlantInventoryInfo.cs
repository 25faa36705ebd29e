namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Process-wide state of the plant inventory being counted, reached through Instance: the
    /// inventory and the location, vendor and quantity chosen on its screens, and whether it runs
    /// online.
    /// </summary>
    public sealed class PlantInventoryInfo
    {
        private static readonly object Padlock = new object();
        private static PlantInventoryInfo instance;

        private PlantInventoryInfo()
        {
        }

        public static PlantInventoryInfo Instance
        {
            get
            {
                lock (Padlock)
                {
                    if (instance == null)
                    {
                        instance = new PlantInventoryInfo();
                    }
                    return instance;
                }
            }
        }

        public int PlantInventoryId { get; set; }
        public string LocationType { get; set; }
        public string VendorNo { get; set; }
        public string Quantity { get; set; }
        public bool IsplantInventoryOnline { get; set; }
        public bool SwitchedToOnline { get; set; }
    }
}
