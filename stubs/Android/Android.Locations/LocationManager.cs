// Stand-in for the Android host (Mono.Android): the device's location providers; GPS is on while the
// device has a position (see the fused location provider's stand-in).
namespace Android.Locations
{
    public partial class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public virtual bool IsProviderEnabled(string provider) { return provider == GpsProvider && Android.Gms.Location.FusedLocationProviderClient.DevicePosition() != null; }
    }
}
