// Stand-in for the Android host (Mono.Android): the orientation a screen asks for.
namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }
}
