// Stand-in for Google Play services base (Android-only library): a Google Play services API.
namespace Android.Gms.Common.Apis
{
    public sealed partial class Api : Java.Lang.Object
    {
    }
}
