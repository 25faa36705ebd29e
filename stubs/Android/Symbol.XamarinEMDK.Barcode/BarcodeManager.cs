// Stand-in for Symbol EMDK: a device that is not here.
using System.Collections.Generic;

namespace Symbol.XamarinEMDK.Barcode
{
    public partial class BarcodeManager : Java.Lang.Object
    {
        public partial class DeviceIdentifier : Java.Lang.Object
        {
            public string Name()
            {
                return string.Empty;
            }
        }

        public virtual IList<ScannerInfo> SupportedDevicesInfo { get; } = new List<ScannerInfo>();

        public virtual Scanner GetDevice(ScannerInfo scannerInfo)
        {
            // Always null here; EMDK returns the scanner for that info.
            return null;
        }
    }
}
