// Stand-in for Google Play services location (Android-only library): a batch of locations.
namespace Android.Gms.Location
{
    public sealed partial class LocationResult : Java.Lang.Object
    {
        internal LocationResult(Android.Locations.Location lastLocation) { LastLocation = lastLocation; }

        public Android.Locations.Location LastLocation { get; }
    }
}
