// Stand-in for the Android host (Mono.Android): an intent handed to another component to send later.
using Android.Content;

namespace Android.App
{
    public sealed partial class PendingIntent : Java.Lang.Object
    {
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return new PendingIntent(); }
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return new PendingIntent(); }
    }
}
