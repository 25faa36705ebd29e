// Stand-in for the Android host (Mono.Android): a key event.
namespace Android.Views
{
    public partial class KeyEvent : Java.Lang.Object
    {
    }
}
