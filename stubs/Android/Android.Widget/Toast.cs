// Stand-in for the Android host (Mono.Android): a short message shown over the screen; the launcher
// shows the toasts shown since its last print.
using Android.Content;

namespace Android.Widget
{
    public partial class Toast : Java.Lang.Object
    {
        private string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast { text = text }; }
        public static Toast MakeText(Context context, int resId, ToastLength duration) { return new Toast { text = context.Resources.GetString(resId) }; }
        public virtual void Show() { Android.App.ActivityThread.AddToast(text); }
    }
}
