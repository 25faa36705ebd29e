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
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) { }

        public virtual Intent Intent { get; set; }
        public virtual FragmentManager FragmentManager { get; }
        public virtual View CurrentFocus { get; }
        public virtual ActionBar ActionBar { get; }
        public virtual LayoutInflater LayoutInflater { get; }
        public virtual MenuInflater MenuInflater { get; }
        public virtual Window Window { get; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnBackPressed() { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) { return false; }
        public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnAttachFragment(Fragment fragment) { }

        public virtual void SetContentView(int layoutResID) { }
        public virtual void SetContentView(View view) { }
        public T FindViewById<T>(int id) where T : View { return null; }
        public virtual View FindViewById(int id) { return null; }
        public bool RequestWindowFeature(WindowFeatures featureId) { return false; }
        public virtual void SetActionBar(Android.Widget.Toolbar toolbar) { }
        public virtual void StartActivityForResult(Intent intent, int requestCode) { }
        public void StartActivityForResult(Type activityType, int requestCode) { }
        public void SetResult(Result resultCode) { }
        public void SetResult(Result resultCode, Intent data) { }
        public virtual void Finish() { }
        public virtual void FinishAndRemoveTask() { }
        public void RunOnUiThread(Action action) { action(); }
        public void RequestPermissions(string[] permissions, int requestCode) { }

        public virtual bool IsFinishing { get; }

        public virtual bool ShouldShowRequestPermissionRationale(string permission) { return false; }
    }
}
