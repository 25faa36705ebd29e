// Stand-in for Google Play services location (Android-only library): receives location changes.
namespace Android.Gms.Location
{
    public partial interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Android.Locations.Location location);
    }
}
