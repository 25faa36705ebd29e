// Stand-in for the Android host (Mono.Android): the access to content providers.
namespace Android.Content
{
    public abstract partial class ContentResolver : Java.Lang.Object
    {
    }
}
