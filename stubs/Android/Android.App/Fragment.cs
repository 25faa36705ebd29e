// Stand-in for the Android host (Mono.Android): a piece of a screen.
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public partial class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; }
        public Context Context { get; }
        public Bundle Arguments { get; set; }
        public View View { get; }
        public FragmentManager FragmentManager { get; }
        public Android.Content.Res.Resources Resources { get; }

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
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
