// Stand-in for the Android host (Mono.Android): how long a toast is shown.
namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }
}
