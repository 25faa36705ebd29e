// Stand-in for the Android host (Mono.Android): the app bar of an activity.
namespace Android.App
{
    public abstract partial class ActionBar : Java.Lang.Object
    {
    }
}
