/*
 * Makes any view it listens to act as a back button for the activity it was given.
 */
using Android.App;
using Android.Views;

namespace Draravo.LiMA_NG.Droid
{
    public class NavClick : Java.Lang.Object, View.IOnClickListener
    {

        private Activity parent;

        public NavClick(Activity context)
        {
            parent = context;
        }

        public void OnClick(View v)
        {
            // Calls the activity's own back-press handling.
            parent.OnBackPressed();
        }
    }
}
