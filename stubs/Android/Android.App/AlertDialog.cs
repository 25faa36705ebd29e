// Stand-in for the Android host (Mono.Android): a dialog with a title, a message and buttons.
using Android.Content;

namespace Android.App
{
    public partial class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context) { }

        public partial class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
        }
    }
}
