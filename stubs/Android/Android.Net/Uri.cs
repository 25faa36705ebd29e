// Stand-in for the Android host (Mono.Android): a URI.
namespace Android.Net
{
    public abstract partial class Uri : Java.Lang.Object
    {
    }
}
