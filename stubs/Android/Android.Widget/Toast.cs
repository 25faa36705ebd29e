// Stand-in for the Android host (Mono.Android): a short message shown over the screen.
using Android.Content;

namespace Android.Widget
{
    public partial class Toast : Java.Lang.Object
    {
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(); }
        public static Toast MakeText(Context context, int resId, ToastLength duration) { return new Toast(); }
        public virtual void Show() { }
    }
}
