// Stand-in for the Android host (Mono.Android): a key press or release.
namespace Android.Views
{
    public partial class KeyEvent : Java.Lang.Object
    {
    }
}
