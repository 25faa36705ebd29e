// Stand-in for the Android host (Mono.Android): the look of a progress dialog.
namespace Android.App
{
    public enum ProgressDialogStyle
    {
        Spinner = 0,
        Horizontal = 1,
    }
}
