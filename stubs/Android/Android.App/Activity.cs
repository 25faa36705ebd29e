// Stand-in for the Android host (Mono.Android): a screen.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public partial class Activity : ContextThemeWrapper
    {
        public Activity() { }
        /// <summary>
        /// The Java reference and its ownership are ignored in this stub.
        /// </summary>
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) { }

        public virtual Intent Intent { get; set; }
        public virtual FragmentManager FragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this));
        public virtual View CurrentFocus { get; }
        public virtual ActionBar ActionBar => actionBar ?? (actionBar = new ActionBar());
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        /// <summary>
        /// Nothing sets MenuInflater, so it stays null, unlike Android, where an activity always
        /// has one.
        /// </summary>
        public virtual MenuInflater MenuInflater { get; }
        public virtual Window Window => window ?? (window = new Window(() => ContentView));

        /// <summary>
        /// The base OnCreate does nothing and no check sees whether an override calls it, unlike
        /// Android, which throws when an override skips the base call.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnBackPressed()
        {
            if (fragmentManager == null || !fragmentManager.Store.PopBackStack())
            {
                Finish();
            }
        }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) { return false; }
        public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnAttachFragment(Fragment fragment) { }

        public virtual void SetContentView(int layoutResID) { SetContentView(LayoutInflater.Inflate(layoutResID, null)); }
        public virtual void SetContentView(View view) { ContentView = view; }
        public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }
        public virtual View FindViewById(int id) { return ContentView?.FindViewById(id); }
        /// <summary>
        /// Always false, unlike Android, which returns true for a supported feature.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) { return false; }
        public virtual void SetActionBar(Android.Widget.Toolbar toolbar) { }
        public virtual void StartActivityForResult(Intent intent, int requestCode) { ActivityThread.StartActivity(this, intent, requestCode); }
        public void StartActivityForResult(Type activityType, int requestCode) { StartActivityForResult(new Intent(this, activityType), requestCode); }
        public void SetResult(Result resultCode) { SetResult(resultCode, null); }
        /// <summary>As on Android, the result is the one set when Finish is first called; a later SetResult changes nothing.</summary>
        public void SetResult(Result resultCode, Intent data) { if (!finishing) { ResultCode = resultCode; ResultData = data; } }
        public virtual void Finish()
        {
            if (MarkFinishing())
            {
                ActivityThread.Post(() => ActivityThread.FinishActivity(this));
            }
        }
        public virtual void FinishAndRemoveTask() { ActivityThread.FinishTask(); }
        public void RunOnUiThread(Action action) { ActivityThread.RunOnUiThread(action); }
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Every permission is granted.
            var results = Array.ConvertAll(permissions, p => Permission.Granted);
            ActivityThread.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public virtual bool IsFinishing => finishing;

        public virtual bool ShouldShowRequestPermissionRationale(string permission) { return false; }

        // ---- the host's part: ActivityThread runs the lifecycle through these ----

        private FragmentManager fragmentManager;
        private Window window;
        private ActionBar actionBar;
        private bool finishing;
        private bool stopped;
        private bool resumed;

        /// <summary>The root of the activity's views (its content view).</summary>
        public View ContentView { get; private set; }

        internal Activity Caller { get; private set; }
        internal int RequestCode { get; private set; } = -1;
        internal Result ResultCode { get; private set; } = Result.Canceled;
        internal Intent ResultData { get; private set; }

        internal void Attach(Application application, Intent intent, Activity caller, int requestCode)
        {
            AttachBaseContext(application);
            Intent = intent;
            Caller = caller;
            RequestCode = requestCode;
        }

        internal bool MarkFinishing()
        {
            if (finishing)
            {
                return false;
            }

            finishing = true;
            return true;
        }

        /// <summary>
        /// OnCreate always gets a null bundle here, so state saved in OnSaveInstanceState is not
        /// handed back as Android does when it recreates an activity.
        /// </summary>
        internal void PerformCreate() { OnCreate(null); }
        internal void PerformStart() { stopped = false; OnStart(); }
        internal void PerformResume() { resumed = true; OnResume(); }
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }

        internal void PerformPause()
        {
            if (resumed)
            {
                resumed = false;
                OnPause();
            }
        }

        internal void PerformStop()
        {
            if (!stopped)
            {
                stopped = true;
                OnStop();
            }
        }

        internal void PerformRestartAndResume()
        {
            if (finishing)
            {
                return;
            }

            if (stopped)
            {
                OnRestart();
                PerformStart();
            }

            if (!resumed)
            {
                PerformResume();
            }
        }

        internal void PerformDestroy() { OnDestroy(); }
    }
}
