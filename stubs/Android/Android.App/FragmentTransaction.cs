// Stand-in for the Android host (Mono.Android): a set of fragment changes.
namespace Android.App
{
    public abstract partial class FragmentTransaction : Java.Lang.Object
    {
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Remove(Fragment fragment);
        public abstract FragmentTransaction AddToBackStack(string name);
        public abstract FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit);
        public abstract int Commit();

        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment);
        public abstract FragmentTransaction Add(Fragment fragment, string tag);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment);
    }
}
