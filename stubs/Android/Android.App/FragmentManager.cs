// Stand-in for the Android host (Mono.Android): manages the fragments of an activity.
namespace Android.App
{
    public partial class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Activity activity) { Store = new FragmentStore(activity); }

        internal FragmentStore Store { get; }

        public virtual FragmentTransaction BeginTransaction() { return new FragmentTransaction(this); }
        public virtual Fragment FindFragmentByTag(string tag) { return Store.FindByTag(tag) as Fragment; }
    }
}
