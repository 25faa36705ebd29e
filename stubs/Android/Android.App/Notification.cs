// Stand-in for the Android host (Mono.Android): a notification.
namespace Android.App
{
    public partial class Notification : Java.Lang.Object
    {
    }
}
