// Stand-in for the Android host (Mono.Android): Android SDK levels.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        M = 23,
        O = 26,
        Q = 29
    }
}
