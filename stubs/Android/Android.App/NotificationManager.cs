// Stand-in for the Android host (Mono.Android): posts notifications.
namespace Android.App
{
    public partial class NotificationManager : Java.Lang.Object
    {
        public virtual void Notify(int id, Notification notification) { }
        public virtual void Cancel(int id) { }
        public virtual void CreateNotificationChannel(NotificationChannel channel) { }
    }
}
