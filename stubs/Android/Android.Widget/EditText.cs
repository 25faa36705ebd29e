// Stand-in for the Android host (Mono.Android): Android.Widget.EditText.
using Android.Content;

namespace Android.Widget
{
    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }
}
