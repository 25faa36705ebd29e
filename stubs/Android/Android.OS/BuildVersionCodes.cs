// Stand-in for the Android host (Mono.Android): the Android versions.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Base = 1,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
    }
}
