// Stand-in for the Android host (Mono.Android): a contextual action mode.
namespace Android.Views
{
    public abstract partial class ActionMode : Java.Lang.Object
    {
    }
}
