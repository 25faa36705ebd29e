// Stand-in for the Android host (Mono.Android): a set of fragment changes.
namespace Android.App
{
    public abstract partial class FragmentTransaction : Java.Lang.Object
    {
    }
}
