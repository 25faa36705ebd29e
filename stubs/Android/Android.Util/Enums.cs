// Stand-in for the Android host (Mono.Android): enums of Android.Util.
namespace Android.Util
{
    public enum Base64Flags
    {
        Default = 0
    }
}
