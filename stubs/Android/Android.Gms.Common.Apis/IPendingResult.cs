// Stand-in for Google Play services base (Android-only library): the pending result of a Google Play services call.
namespace Android.Gms.Common.Apis
{
    public partial interface IPendingResult : Android.Runtime.IJavaObject
    {
    }
}
