// Stand-in for Google Play services base (Android-only library): the result of connecting to Google Play services.
namespace Android.Gms.Common
{
    public sealed partial class ConnectionResult : Java.Lang.Object
    {
    }
}
