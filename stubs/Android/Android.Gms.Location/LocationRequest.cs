// Stand-in for Google Play services location (Android-only library): what location updates to ask for.
namespace Android.Gms.Location
{
    public partial class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100;
        public static LocationRequest Create() { return new LocationRequest(); }
        public virtual LocationRequest SetPriority(int priority) { return this; }
        public virtual LocationRequest SetInterval(long millis) { return this; }
        public virtual LocationRequest SetFastestInterval(long millis) { return this; }
    }
}
