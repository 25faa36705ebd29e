// Stand-in for the Android host (Mono.Android): the access to content providers.
namespace Android.Content
{
    public partial class ContentResolver : Java.Lang.Object
    {
    }
}
