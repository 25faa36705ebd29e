// Stand-in for the Android host (Mono.Android): a fragment shown as a dialog.
namespace Android.App
{
    public partial class DialogFragment : Fragment
    {
    }
}
