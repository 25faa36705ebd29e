namespace Draravo.LiMA_NG.HardwareAbstraction
{
    /// <summary>
    /// What platform and device the app runs on. The platform subclass fills it in Initialize and
    /// publishes itself through Instance.
    /// </summary>
    public abstract class PlatformInformationService
    {
        public enum PlatformType
        {
            Unknown,
            Android
        }

        public enum DeviceManufacturer
        {
            Unknown,
            Zebra
        }

        public static PlatformInformationService Instance { get; protected set; }

        public PlatformType CurrentPlatform { get; protected set; }

        public DeviceManufacturer CurrentDeviceManufacturer { get; protected set; }

        public abstract void Initialize();

        /// <summary>
        /// Root folder of the app's files on the device.
        /// </summary>
        public abstract string GetLocalStoragePath();
    }
}
