// Stand-in for the Android host (Mono.Android): the system settings.
namespace Android.Provider
{
    public sealed partial class Settings : Java.Lang.Object
    {
    }
}
