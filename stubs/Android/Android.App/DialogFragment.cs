// Stand-in for the Android host (Mono.Android): a fragment shown as a dialog.
using Android.OS;

namespace Android.App
{
    public partial class DialogFragment : Fragment
    {
        public Dialog Dialog { get; }
        public bool Cancelable { get; set; }
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) { return null; }
        public virtual void SetStyle(DialogFragmentStyle style, int theme) { }
        public virtual void Show(FragmentManager manager, string tag) { }
        public virtual int Show(FragmentTransaction transaction, string tag) { return 0; }
        public virtual void Dismiss() { }

        public virtual void SetStyle(int style, int theme) { }

        public void SetCancelable(bool cancelable) { Cancelable = cancelable; }
    }
}
