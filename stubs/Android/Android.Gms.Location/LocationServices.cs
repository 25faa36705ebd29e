// Stand-in for Google Play services location (Android-only library): the entry to location services.
using Android.Content;
using Android.Gms.Common.Apis;

namespace Android.Gms.Location
{
    public partial class LocationServices : Java.Lang.Object
    {
        public static Api API { get; }
        public static IFusedLocationProviderApi FusedLocationApi { get; }
        public static FusedLocationProviderClient GetFusedLocationProviderClient(Context context) { return new FusedLocationProviderClient(); }
    }
}
