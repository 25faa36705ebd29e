namespace Draravo.LiMA_NG.HardwareAbstraction
{
    /// <summary>
    /// Process-wide holder of the device identity. The platform layer creates the single instance
    /// and sets DeviceID when it initializes.
    /// </summary>
    public abstract class HardwareAbstractionManager
    {
        protected static HardwareAbstractionManager instance;

        /// <summary>
        /// The device's unique ID; null until the platform layer has initialized.
        /// </summary>
        public static string DeviceID { get; protected set; }
    }
}
