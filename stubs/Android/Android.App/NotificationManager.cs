// Stand-in for the Android host (Mono.Android): posts notifications.
namespace Android.App
{
    public partial class NotificationManager : Java.Lang.Object
    {
    }
}
