/*
 * Registers this service as the shared PlatformInformationService and records Android as the
 * platform along with the device manufacturer. Only the exact Build.Manufacturer string "Zebra
 * Technologies" maps to Zebra; every other value, including other casing, gives Unknown.
 * GetLocalStoragePath returns the /LiMA-NG directory from LNGFileManager.
 */
using Android.App;
using Android.Bluetooth;
using Android.OS;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    public class PlatformInformationServiceDroid: PlatformInformationService
    {
        public override void Initialize()
        {          
            Instance = this;                     
            CurrentPlatform = PlatformType.Android;
            CurrentDeviceManufacturer = DetectManufacturer(Build.Manufacturer);
            
        }

        public override string GetLocalStoragePath()
        {
            return Common.LNGFileManager.Instance.GetDirectoryPath("/LiMA-NG").AbsolutePath; 
        }

        private DeviceManufacturer DetectManufacturer(string manufacturer)
        {             
            if(manufacturer == "Zebra Technologies")
            {
                return DeviceManufacturer.Zebra;
            }
            return DeviceManufacturer.Unknown;
        }
    }
}
