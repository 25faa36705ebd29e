// Stand-in for the Android host (Mono.Android): whether a view is shown.
namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }
}
