// Stand-in for Google Play services location (Android-only library): the entry to location services.
namespace Android.Gms.Location
{
    public partial class LocationServices : Java.Lang.Object
    {
    }
}
