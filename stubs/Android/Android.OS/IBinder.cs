// Stand-in for the Android host (Mono.Android): the interface a bound service hands back.
namespace Android.OS
{
    public partial interface IBinder : Android.Runtime.IJavaObject
    {
    }
}
