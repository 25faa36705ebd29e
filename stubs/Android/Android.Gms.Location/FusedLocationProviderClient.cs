// Stand-in for Google Play services location (Android-only library): the fused location provider.
using Android.OS;
using Android.Gms.Tasks;

namespace Android.Gms.Location
{
    public partial class FusedLocationProviderClient : Java.Lang.Object
    {
        public virtual Task LastLocation { get; }
        public virtual Task RequestLocationUpdates(LocationRequest request, LocationCallback callback, Looper looper) { return null; }
        public virtual Task RemoveLocationUpdates(LocationCallback callback) { return null; }
    }
}
