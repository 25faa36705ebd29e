// Stand-in for Google Play services location (Android-only library): what location updates to ask for.
namespace Android.Gms.Location
{
    public partial class LocationRequest : Java.Lang.Object
    {
    }
}
