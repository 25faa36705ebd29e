// Stand-in for the Android host (Mono.Android): a dialog that shows progress.
using Android.Content;

namespace Android.App
{
    public partial class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate) { return new ProgressDialog(context); }
        public virtual void SetProgressStyle(ProgressDialogStyle style) { }
    }
}
