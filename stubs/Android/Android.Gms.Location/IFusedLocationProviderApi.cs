// Stand-in for Google Play services location (Android-only library): the older fused location API over a GoogleApiClient.
using Android.Gms.Common.Apis;

namespace Android.Gms.Location
{
    public partial interface IFusedLocationProviderApi : Android.Runtime.IJavaObject
    {
        IPendingResult RequestLocationUpdates(GoogleApiClient client, LocationRequest request, ILocationListener listener);
        IPendingResult RemoveLocationUpdates(GoogleApiClient client, ILocationListener listener);
    }
}
