// Stand-in for Android Support Library v4 (Android-only library): a support fragment shown as a dialog.
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public partial class DialogFragment : Fragment
    {
        public Android.App.Dialog Dialog { get; private set; }
        public virtual Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) { return new Android.App.Dialog(Activity); }
        public virtual void SetStyle(int style, int theme) { }
        public virtual void Show(FragmentManager manager, string tag) { manager.BeginTransaction().Add(this, tag).Commit(); }
        public virtual void Dismiss() { Activity?.SupportFragmentManager.BeginTransaction().Remove(this).Commit(); }

        // ---- the host's part: the fragment's view goes into its dialog, shown while the fragment is added ----

        internal override void PlaceView(ViewGroup container)
        {
            Dialog = OnCreateDialog(null);
            if (View != null)
            {
                Dialog.SetContentView(View);
            }

            Dialog.DismissedBy = Dismiss;
        }

        internal override void Started() { Dialog?.Show(); }

        internal override void Removing()
        {
            if (Dialog != null)
            {
                Dialog.DismissedBy = null;
                Dialog.Dismiss();
            }
        }
    }
}
