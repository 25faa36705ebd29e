// Stand-in for the Android host (Mono.Android): the direction of a linear layout.
namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }
}
