// Stand-in for the Android host (Mono.Android): a piece of a screen.
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public partial class Fragment : Java.Lang.Object, IHostedFragment
    {
        public Activity Activity { get; private set; }
        public Context Context { get; private set; }
        public Bundle Arguments { get; set; }
        public View View { get; private set; }
        public FragmentManager FragmentManager => Activity?.FragmentManager;
        public Android.Content.Res.Resources Resources => Activity?.Resources;
        private bool IsAdded { get; set; }

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroy() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public string GetString(int resId) { return Resources.GetString(resId); }

        // ---- the host's part: FragmentStore runs the lifecycle through these ----

        private string hostedTag;
        private int hostedContainerId;

        string Android.App.IHostedFragment.HostedTag => hostedTag;
        int Android.App.IHostedFragment.HostedContainerId => hostedContainerId;

        /// <summary>
        /// Every callback through OnResume runs at once with a null saved state, whatever the
        /// activity's state; on Android a fragment only advances as far as its activity has.
        /// </summary>
        void Android.App.IHostedFragment.PerformAdd(Android.App.Activity activity, ViewGroup container, int containerId, string tag)
        {
            Activity = activity;
            Context = activity;
            hostedContainerId = containerId;
            hostedTag = tag;
            IsAdded = true;
            OnAttach(activity);
            OnCreate(null);
            View = OnCreateView(LayoutInflater.From(activity), container, null);
            PlaceView(container);
            OnActivityCreated(null);
            OnStart();
            Started();
            OnResume();
        }

        /// <summary>
        /// Removal calls pause, stop and destroy; Android also calls OnDestroyView and OnDetach.
        /// </summary>
        void Android.App.IHostedFragment.PerformRemove()
        {
            OnPause();
            OnStop();
            Removing();
            if (View?.Parent is ViewGroup parent)
            {
                parent.RemoveView(View);
            }

            OnDestroy();
            IsAdded = false;
        }

        /// <summary>A fragment's view goes into its container; a dialog fragment's into its dialog.</summary>
        internal virtual void PlaceView(ViewGroup container)
        {
            if (View != null && container != null)
            {
                container.AddView(View);
            }
        }

        internal virtual void Started() { }

        internal virtual void Removing() { }
    }
}
