// Stand-in for the Android host (Mono.Android): a camera frame (android.media.Image).
namespace Android.Media
{
    public abstract partial class Image : Java.Lang.Object
    {
    }
}
