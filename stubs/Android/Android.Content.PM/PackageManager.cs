// Stand-in for the Android host (Mono.Android): tells about installed packages.
namespace Android.Content.PM
{
    public abstract partial class PackageManager : Java.Lang.Object
    {
        public abstract PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags);
    }
}
