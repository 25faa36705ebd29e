// Stand-in for Android Support Library v4 (Android-only library): a support fragment.
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public partial class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; }
        public Context Context { get; }
        public Bundle Arguments { get; set; }
        public Android.Views.View View { get; }

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroy() { }
        public virtual void OnHiddenChanged(bool hidden) { }

        public string GetString(int resId) { return null; }
    }
}
