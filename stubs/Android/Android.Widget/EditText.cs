// Stand-in for the Android host (Mono.Android): Android.Widget.EditText.
namespace Android.Widget
{
    public partial class EditText : TextView
    {
    }
}
