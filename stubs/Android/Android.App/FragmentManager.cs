// Stand-in for the Android host (Mono.Android): manages the fragments of an activity.
namespace Android.App
{
    public abstract partial class FragmentManager : Java.Lang.Object
    {
        public abstract FragmentTransaction BeginTransaction();
        public abstract Fragment FindFragmentByTag(string tag);
    }
}
