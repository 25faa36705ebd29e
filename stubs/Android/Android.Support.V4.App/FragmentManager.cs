// Stand-in for Android Support Library v4 (Android-only library): manages the support fragments of an activity.
namespace Android.Support.V4.App
{
    public abstract partial class FragmentManager : Java.Lang.Object
    {
    }
}
