// Stand-in for the Android host (Mono.Android): Android.Content.Context.
using Android.Content.PM;
using Android.Content.Res;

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

        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string ClipboardService = "clipboard";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";

        public virtual Context ApplicationContext { get { return this; } }
        public virtual AssetManager Assets { get; }
        public virtual Resources Resources { get; }
        public virtual string PackageName { get; set; }
        public virtual PackageManager PackageManager { get; }
        public virtual ContentResolver ContentResolver { get; }

        public string GetString(int resId) { return null; }
        public virtual Java.IO.File GetExternalFilesDir(string type) { return null; }
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) { return null; }
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { return null; }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) { }
        public virtual void SendBroadcast(Intent intent) { }
        public virtual void StartActivity(Intent intent) { }
        public void StartActivity(System.Type type) { }
        public virtual ComponentName StartService(Intent service) { return null; }
        public virtual bool StopService(Intent name) { return false; }
        public virtual Permission CheckSelfPermission(string permission) { return Permission.Granted; }
    }
}
