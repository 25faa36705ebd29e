// Stand-in for Android Support Library v4 (Android-only library): builds notifications on every Android version.
namespace Android.Support.V4.App
{
    public partial class NotificationCompat : Java.Lang.Object
    {
        public partial class Builder : Java.Lang.Object
        {
        }
    }
}
