// Stand-in for Android Support Library v4 (Android-only library): a support fragment shown as a dialog.
namespace Android.Support.V4.App
{
    public partial class DialogFragment : Fragment
    {
    }
}
