// Stand-in for Google Play services base (Android-only library): a connection to Google Play services.
namespace Android.Gms.Common.Apis
{
    public abstract partial class GoogleApiClient : Java.Lang.Object
    {
    }
}
