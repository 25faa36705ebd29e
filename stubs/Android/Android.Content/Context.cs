// Stand-in for the Android host (Mono.Android): Android.Content.Context. Every context of the app
// shares the host's resources, assets, device folders, receivers and services (Android.App.ActivityThread).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string VibratorService = "vibrator";

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService: return Android.Views.LayoutInflater.From(this);
                case TelephonyService: return new Android.Telephony.TelephonyManager();
                case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                case ActivityService: return new ActivityManager();
                case AlarmService: return new AlarmManager();
                case NotificationService: return new NotificationManager();
                case VibratorService: return new Android.OS.Vibrator();
                case ClipboardService: return new ClipboardManager();
                case LocationService: return new Android.Locations.LocationManager();
                default: return null;
            }
        }

        /// <summary>Preferences of one name, kept in a file of the device folder.</summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferencesImpl.Get(name);
        }

        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string ClipboardService = "clipboard";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";

        public virtual Context ApplicationContext { get { return (Context)ActivityThread.Application ?? this; } }
        public virtual AssetManager Assets { get; } = new AssetManager();
        public virtual Resources Resources { get; } = new Resources();
        public virtual string PackageName { get { return packageName ?? ResourceTable.PackageName; } set { packageName = value; } }
        public virtual PackageManager PackageManager { get; } = new PackageManager();
        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        private string packageName;

        public string GetString(int resId) { return Resources.GetString(resId); }

        /// <summary>The app's external files folder (Android/data/package/files) on the device's storage.</summary>
        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            var parts = new List<string> { "storage", "emulated", "0", "Android", "data", PackageName, "files" };
            if (!string.IsNullOrEmpty(type))
            {
                parts.Add(type);
            }

            return new Java.IO.File(ActivityThread.DevicePath(parts.ToArray()));
        }

        /// <summary>
        /// Always null here. Android returns the drawable of the id, or throws
        /// Resources.NotFoundException when there is none.
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) { return null; }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            ActivityThread.RegisterReceiver(this, receiver, filter);
            // Always null here. Android returns the last sticky broadcast that matches the filter,
            // if there is one.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) { ActivityThread.UnregisterReceiver(receiver); }
        public virtual void SendBroadcast(Intent intent) { ActivityThread.SendBroadcast(intent); }
        public virtual void StartActivity(Intent intent) { ActivityThread.StartActivity(this, intent, -1); }
        public void StartActivity(System.Type type) { StartActivity(new Intent(this, type)); }

        public virtual ComponentName StartService(Intent service)
        {
            ActivityThread.StartService(service);
            // Always null here. Android returns the name of the started service, or null when no
            // such service exists.
            return null;
        }

        public virtual bool StopService(Intent name) { return ActivityThread.StopService(name.ComponentType); }

        /// <summary>Every permission is granted.</summary>
        public virtual Permission CheckSelfPermission(string permission) { return Permission.Granted; }
    }
}
