// Stand-in for the Android host (Mono.Android): the device's location providers.
namespace Android.Locations
{
    public partial class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public virtual bool IsProviderEnabled(string provider) { return false; }
    }
}
