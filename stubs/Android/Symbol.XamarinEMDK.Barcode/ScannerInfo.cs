// Stand-in for Symbol EMDK: a device that is not here.
namespace Symbol.XamarinEMDK.Barcode
{
    public partial class ScannerInfo : Java.Lang.Object
    {
        public virtual bool IsDefaultScanner { get; set; }

        public virtual BarcodeManager.DeviceIdentifier DeviceIdentifier { get; set; }
    }
}
