// Stand-in for the Android host (Mono.Android): Android.Content.BroadcastReceiver.
namespace Android.Content
{
    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}
