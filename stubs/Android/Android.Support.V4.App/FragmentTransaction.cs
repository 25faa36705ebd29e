// Stand-in for Android Support Library v4 (Android-only library): a set of support fragment changes.
namespace Android.Support.V4.App
{
    public abstract partial class FragmentTransaction : Java.Lang.Object
    {
    }
}
