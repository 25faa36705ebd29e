// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
namespace Com.Evsanix.Base.Geometry
{
    public partial class SbRectangle : Java.Lang.Object
    {
    }
}
