// Stand-in for the Android host (Mono.Android): enums of Android.Util.
namespace Android.Util
{
    public enum Base64Flags
    {
        Default = 0
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5
    }
}
