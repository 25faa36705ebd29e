// Stand-in for the Android host (Mono.Android): a window on top of a screen.
using Android.Content;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { }
    }
}
