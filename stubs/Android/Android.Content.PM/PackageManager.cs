// Stand-in for the Android host (Mono.Android): tells about the installed app, as its manifest says.
namespace Android.Content.PM
{
    public partial class PackageManager : Java.Lang.Object
    {
        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return new PackageInfo { VersionName = Android.Content.Res.ResourceTable.VersionName };
        }
    }
}
