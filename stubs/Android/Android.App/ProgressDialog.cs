// Stand-in for the Android host (Mono.Android): a dialog that shows progress. While one shows, the
// app counts as busy (the launcher waits).
using Android.Content;

namespace Android.App
{
    public partial class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var dialog = new ProgressDialog(context);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.Show();
            return dialog;
        }

        public virtual void SetProgressStyle(ProgressDialogStyle style) { }
    }
}
