// Stand-in for the Android host (Mono.Android): an editable text view.
using Android.Content;

namespace Android.Widget
{
    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }
}
