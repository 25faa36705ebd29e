// Stand-in for the Android host (Mono.Android): whether a permission is granted.
namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}
