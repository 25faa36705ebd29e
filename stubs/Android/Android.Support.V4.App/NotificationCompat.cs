// Stand-in for Android Support Library v4 (Android-only library): builds notifications on every Android version.
using Android.Content;

namespace Android.Support.V4.App
{
    public partial class NotificationCompat : Java.Lang.Object
    {
        public partial class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { }
            /// <summary>
            /// These setters ignore their values and Build returns a blank Notification, unlike
            /// Android, where the built notification carries them.
            /// </summary>
            public virtual Builder SetContentText(string text) { return this; }
            public virtual Builder SetContentTitle(string title) { return this; }
            public virtual Builder SetOngoing(bool ongoing) { return this; }
            public virtual Builder SetPriority(int pri) { return this; }
            public virtual Builder SetSmallIcon(int icon) { return this; }
            public virtual Builder SetSound(Android.Net.Uri sound) { return this; }
            public virtual Builder SetWhen(long when) { return this; }
            public virtual Builder SetChannelId(string channelId) { return this; }
            public virtual Android.App.Notification Build() { return new Android.App.Notification(); }
        }
    }
}
