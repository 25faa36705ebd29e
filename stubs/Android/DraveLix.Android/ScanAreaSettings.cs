// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
namespace DraveLix.Android
{
    public partial class ScanAreaSettings : Java.Lang.Object
    {
    }
}
