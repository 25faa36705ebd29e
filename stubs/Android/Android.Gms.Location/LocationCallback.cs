// Stand-in for Google Play services location (Android-only library): receives location updates.
namespace Android.Gms.Location
{
    public partial class LocationCallback : Java.Lang.Object
    {
        public virtual void OnLocationResult(LocationResult result) { }
    }
}
