// Stand-in for Google Play services location (Android-only library): the fused location provider.
namespace Android.Gms.Location
{
    public partial class FusedLocationProviderClient : Java.Lang.Object
    {
    }
}
