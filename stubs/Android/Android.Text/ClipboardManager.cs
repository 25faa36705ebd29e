// Stand-in for the Android host (Mono.Android): the old clipboard interface.
namespace Android.Text
{
    public abstract partial class ClipboardManager : Java.Lang.Object
    {
    }
}
