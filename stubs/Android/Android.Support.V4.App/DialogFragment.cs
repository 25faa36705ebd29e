// Stand-in for Android Support Library v4 (Android-only library): a support fragment shown as a dialog.
using Android.OS;

namespace Android.Support.V4.App
{
    public partial class DialogFragment : Fragment
    {
        public Android.App.Dialog Dialog { get; }
        public virtual Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) { return null; }
        public virtual void SetStyle(int style, int theme) { }
        public virtual void Show(FragmentManager manager, string tag) { }
        public virtual void Dismiss() { }
    }
}
