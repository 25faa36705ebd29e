// Stand-in for the Android host (Mono.Android): the app's main thread, which runs its application
// object, activities (on a back stack), services, broadcast receivers, dialogs and toasts. The
// launcher (stubs/Launcher) starts it and drives it; nothing here knows the app.
//
// Threads: the thread that calls Start is the UI thread. Its queue is Looper.MainLooper, and a
// SynchronizationContext (SyncContext) posts to it, so an `await` begun on the UI thread comes back
// to the UI thread, as on Android, while Task.Run work runs on the thread pool. RunOnUiThread from
// another thread, Handler.Post, starting and finishing activities, fragment commits, service calls
// and broadcasts are queued there too. After each typed command the launcher calls RunUntilIdle,
// which runs the queue on the UI thread until the UI is idle: nothing is queued, no async void method
// begun on the UI thread (OnCreate, event handlers, RunOnUiThread lambdas) is still running, no
// progress dialog shows and no short delayed post is pending, and nothing new came for a short
// settle time. A dialog that waits for the user ends the wait at once. Then it prints the screen.
//
// Settings: env LIMANG_APP_DIR, the app's project folder with Resources/ and Assets/ (default: the
// folder 005_DraravoLiMANGDroid found upward from the current or the program's folder); env
// LIMANG_DEVICE_DIR, the device's storage (default ./device); env LIMANG_IDLE_TIMEOUT, the seconds
// RunUntilIdle waits at most (default 30).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public static partial class ActivityThread
    {
        private const int SettleMillis = 150;

        private static readonly List<Activity> activities = new List<Activity>();
        private static readonly List<Dialog> dialogs = new List<Dialog>();
        private static readonly List<string> toasts = new List<string>();
        private static readonly List<Exception> crashes = new List<Exception>();
        private static readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> receivers =
            new List<(Context, BroadcastReceiver, IntentFilter)>();
        private static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        private static int serviceStartId;
        private static readonly object deviceGate = new object();

        public static Application Application { get; private set; }

        /// <summary>The app's assembly (the one holding its launcher activity).</summary>
        public static Assembly AppAssembly { get; private set; }

        public static string AppDirectory { get; private set; }

        public static string DeviceDirectory { get; private set; }

        /// <summary>The activities on the back stack, the bottom first.</summary>
        public static IReadOnlyList<Activity> Activities
        {
            get { lock (activities) return activities.ToList(); }
        }

        public static Activity TopActivity
        {
            get { lock (activities) return activities.Count > 0 ? activities[activities.Count - 1] : null; }
        }

        /// <summary>The dialogs showing, the last shown (the one on top) last.</summary>
        public static IReadOnlyList<Dialog> Dialogs
        {
            get { lock (dialogs) return dialogs.ToList(); }
        }

        public static Dialog TopDialog
        {
            get { lock (dialogs) return dialogs.Count > 0 ? dialogs[dialogs.Count - 1] : null; }
        }

        /// <summary>Starts the app: its application object, then its launcher activity.</summary>
        public static void Start(Type applicationType, Type launcherActivityType)
        {
            Looper.PrepareMainLooper();
            SynchronizationContext.SetSynchronizationContext(new SyncContext());

            AppAssembly = launcherActivityType.Assembly;
            AppDirectory = Path.GetFullPath(System.Environment.GetEnvironmentVariable("LIMANG_APP_DIR") ?? FindAppDirectory());
            DeviceDirectory = Path.GetFullPath(System.Environment.GetEnvironmentVariable("LIMANG_DEVICE_DIR") ?? "device");
            Directory.CreateDirectory(DeviceDirectory);
            Android.Content.Res.ResourceTable.Load(AppAssembly, AppDirectory);

            lock (activities) activities.Clear();
            lock (dialogs) dialogs.Clear();
            lock (toasts) toasts.Clear();
            lock (receivers) receivers.Clear();
            services.Clear();

            Application = applicationType == null ? new Application() : (Application)Create(applicationType);
            Application.Context = Application;
            RegisterReceiver(Application, Com.Symbol.Datawedge.DataWedgeService.Instance, new IntentFilter(Com.Symbol.Datawedge.DataWedgeService.ApiAction));
            Run(() => Application.OnCreate());

            StartActivity(Application, new Intent(Application, launcherActivityType).SetAction("android.intent.action.MAIN"), -1);
        }

        /// <summary>Creates a component through its default constructor or Xamarin's JNI one.</summary>
        private static object Create(Type type)
        {
            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (constructor != null)
            {
                return constructor.Invoke(null);
            }

            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
        }

        private static string FindAppDirectory()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var folder = new DirectoryInfo(start); folder != null; folder = folder.Parent)
                {
                    var candidate = Path.Combine(folder.FullName, "005_DraravoLiMANGDroid");
                    if (Directory.Exists(candidate))
                    {
                        return candidate;
                    }
                }
            }

            return Directory.GetCurrentDirectory();
        }

        // ---- the UI loop ----

        internal static bool IsUiThread => Looper.MainLooper != null && Looper.MainLooper.IsCurrentThread;

        /// <summary>Queues work for the UI thread (as the device queues a touch); with no host started, it runs at once.</summary>
        public static void Post(Action action)
        {
            if (Looper.MainLooper == null)
            {
                action();
                return;
            }

            Looper.MainLooper.Post(action);
        }

        /// <summary>Runs on the UI thread now if called there, else queues.</summary>
        internal static void RunOnUiThread(Action action)
        {
            if (IsUiThread)
            {
                Run(action);
            }
            else
            {
                Post(action);
            }
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                lock (crashes) crashes.Add(exception);
            }
        }

        /// <summary>Runs the UI queue until the UI is idle (see the top of this file); false if the time ran out.</summary>
        public static bool RunUntilIdle()
        {
            var seconds = int.TryParse(System.Environment.GetEnvironmentVariable("LIMANG_IDLE_TIMEOUT"), out var value) ? value : 30;
            return RunUntilIdle(TimeSpan.FromSeconds(seconds));
        }

        public static bool RunUntilIdle(TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            var quietSince = DateTime.UtcNow;
            while (true)
            {
                var action = Looper.MainLooper.Next(10);
                if (action != null)
                {
                    Run(action);
                    quietSince = DateTime.UtcNow;
                    continue;
                }

                if (Busy)
                {
                    quietSince = DateTime.UtcNow;
                }
                else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= SettleMillis)
                {
                    return true;
                }

                if (DateTime.UtcNow > deadline)
                {
                    return false;
                }
            }
        }

        private static bool Busy
        {
            get
            {
                var top = TopDialog;
                if (top != null && !(top is ProgressDialog))
                {
                    return false;
                }

                return top is ProgressDialog || SyncContext.RunningOperations > 0 || Looper.MainLooper.HasPendingDelayed;
            }
        }

        /// <summary>What the app threw on the UI thread since the last call.</summary>
        public static IReadOnlyList<Exception> TakeCrashes()
        {
            lock (crashes)
            {
                var taken = crashes.ToList();
                crashes.Clear();
                return taken;
            }
        }

        // ---- activities ----

        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            var type = intent.ComponentType;
            if (type == null && intent.Action != null && intent.Action.StartsWith("android.settings."))
            {
                // The device's own settings screens are a host program that is not here: nothing opens.
                return;
            }

            if (type == null)
            {
                throw new ActivityNotFoundException("No activity found to handle " + intent.Action);
            }

            var caller = from as Activity;
            var sent = intent.Parcel();
            Post(() => Launch(type, sent, caller, requestCode));
        }

        private static void Launch(Type type, Intent intent, Activity caller, int requestCode)
        {
            var previous = TopActivity;
            var activity = (Activity)Create(type);
            activity.Attach(Application, intent, caller, requestCode);
            previous?.PerformPause();
            lock (activities) activities.Add(activity);
            activity.PerformCreate();
            if (activity.IsFinishing || TopActivity != activity)
            {
                return;
            }

            activity.PerformStart();
            activity.PerformResume();
            previous?.PerformStop();
        }

        internal static void FinishActivity(Activity activity)
        {
            bool wasTop = TopActivity == activity;
            activity.PerformPause();
            lock (activities)
            {
                if (!activities.Remove(activity))
                {
                    return;
                }
            }

            foreach (var dialog in Dialogs.Where(d => d.Context == activity))
            {
                RemoveDialog(dialog);
            }

            var caller = activity.Caller;
            // A caller that is finishing too (the task ends) gets no result, as on Android.
            if (activity.RequestCode >= 0 && caller != null && Activities.Contains(caller) && !caller.IsFinishing)
            {
                caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData?.Parcel());
            }

            var top = TopActivity;
            if (wasTop && top != null)
            {
                top.PerformRestartAndResume();
            }

            activity.PerformStop();
            activity.PerformDestroy();
        }

        /// <summary>Ends the app as the system ends its task: every activity is finished and destroyed.</summary>
        public static void Stop()
        {
            FinishTask();
            RunUntilIdle();
        }

        internal static void FinishTask()
        {
            foreach (var activity in Activities.Reverse())
            {
                activity.MarkFinishing();
                Post(() => FinishActivity(activity));
            }
        }

        /// <summary>The back key: the dialog on top is cancelled if it may be, else the activity on top is told.</summary>
        public static void Back()
        {
            Post(() =>
            {
                var dialog = TopDialog;
                if (dialog != null)
                {
                    dialog.PerformBack();
                }
                else
                {
                    TopActivity?.OnBackPressed();
                }
            });
        }

        // ---- dialogs and toasts ----

        internal static void ShowDialog(Dialog dialog)
        {
            lock (dialogs)
            {
                dialogs.Remove(dialog);
                dialogs.Add(dialog);
            }
        }

        internal static bool RemoveDialog(Dialog dialog)
        {
            lock (dialogs) return dialogs.Remove(dialog);
        }

        internal static void AddToast(string text)
        {
            lock (toasts) toasts.Add(text);
        }

        /// <summary>The toasts shown since the last call.</summary>
        public static IReadOnlyList<string> TakeToasts()
        {
            lock (toasts)
            {
                var taken = toasts.ToList();
                toasts.Clear();
                return taken;
            }
        }

        // ---- broadcasts ----

        internal static void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add((context, receiver, filter));
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                {
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
                }
            }
        }

        /// <summary>Delivers the intent, on the UI thread, to each receiver registered for its action.</summary>
        public static void SendBroadcast(Intent intent)
        {
            intent = intent.Parcel();
            Post(() =>
            {
                List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> matching;
                lock (receivers) matching = receivers.Where(r => r.Filter.MatchesAction(intent.Action)).ToList();
                foreach (var registration in matching)
                {
                    Run(() => registration.Receiver.OnReceive(registration.Context, intent));
                }
            });
        }

        // ---- services ----

        internal static void StartService(Intent intent)
        {
            var type = intent.ComponentType;
            intent = intent.Parcel();
            Post(() =>
            {
                if (!services.TryGetValue(type, out var service))
                {
                    service = (Service)Create(type);
                    service.AttachBase(Application);
                    services[type] = service;
                    service.OnCreate();
                }

                service.OnStartCommand(intent, 0, ++serviceStartId);
            });
        }

        internal static bool StopService(Type type)
        {
            bool running = services.ContainsKey(type);
            Post(() =>
            {
                if (services.TryGetValue(type, out var service))
                {
                    services.Remove(type);
                    service.OnDestroy();
                }
            });
            return running;
        }

        // ---- the device ----

        /// <summary>A value of the device's identity, made once and kept in the device folder.</summary>
        internal static string DeviceValue(string key, Func<Random, string> make)
        {
            var file = Path.Combine(DeviceDirectory ?? "device", "device.properties");
            lock (deviceGate)
            {
                var lines = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
                var line = lines.FirstOrDefault(l => l.StartsWith(key + "="));
                if (line != null)
                {
                    return line.Substring(key.Length + 1);
                }

                var value = make(new Random());
                lines.Add(key + "=" + value);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllLines(file, lines);
                return value;
            }
        }

        /// <summary>A folder of the device's storage, made when first asked for.</summary>
        internal static string DevicePath(params string[] parts)
        {
            var path = Path.Combine(new[] { DeviceDirectory ?? Path.GetFullPath("device") }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
