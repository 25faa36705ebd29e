// Stand-in for the Android host (Mono.Android): a contextual action mode.
namespace Android.Views
{
    public abstract partial class ActionMode : Java.Lang.Object
    {
        public partial interface ICallback : Android.Runtime.IJavaObject
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            void OnDestroyActionMode(ActionMode mode);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }
}
