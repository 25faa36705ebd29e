/*
 * Action-mode callback that refuses to create or handle any action mode; set on a text field, it
 * stops the text-selection menu from appearing.
 */
using Android.Views;

namespace Draravo.LiMA_NG.Droid
{
    public class TextEditorCallBack : Java.Lang.Object, ActionMode.ICallback
    {
        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            return false;
        }
        
        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }
        
        public void OnDestroyActionMode(ActionMode mode)
        {
        }
        
        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }
    }
}
