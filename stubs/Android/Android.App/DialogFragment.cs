// Stand-in for the Android host (Mono.Android): a fragment shown as a dialog.
using Android.OS;
using Android.Views;

namespace Android.App
{
    public partial class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }
        public bool Cancelable { get; set; } = true;
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) { return new Dialog(Activity); }
        public virtual void SetStyle(DialogFragmentStyle style, int theme) { }
        public virtual void Show(FragmentManager manager, string tag) { manager.BeginTransaction().Add(this, tag).Commit(); }
        public virtual int Show(FragmentTransaction transaction, string tag) { return transaction.Add(this, tag).Commit(); }
        public virtual void Dismiss() { FragmentManager?.BeginTransaction().Remove(this).Commit(); }

        public virtual void SetStyle(int style, int theme) { }

        public void SetCancelable(bool cancelable) { Cancelable = cancelable; }

        // ---- the host's part: the fragment's view goes into its dialog, shown while the fragment is added ----

        internal override void PlaceView(ViewGroup container)
        {
            // Added into a container of the activity, it is shown there as a plain fragment (as
            // on Android, a dialog fragment shows a dialog only when added without a container).
            if (container != null)
            {
                base.PlaceView(container);
                return;
            }

            Dialog = OnCreateDialog(null);
            if (View != null)
            {
                Dialog.SetContentView(View);
            }

            Dialog.SetCancelable(Cancelable);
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
