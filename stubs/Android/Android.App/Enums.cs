// Stand-in for the Android host (Mono.Android): enums of Android.App.
namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }
}
