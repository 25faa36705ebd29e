// Stand-in for the Android host (Mono.Android): Android.Content.Context.
namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string VibratorService = "vibrator";

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return null;
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return null;
        }

        public virtual string PackageName { get; }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { return null; }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) { }
        public virtual void SendBroadcast(Intent intent) { }
        public virtual void StartActivity(Intent intent) { }
    }
}
