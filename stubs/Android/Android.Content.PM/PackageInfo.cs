// Stand-in for the Android host (Mono.Android): what the manifest says about a package.
namespace Android.Content.PM
{
    public partial class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
    }
}
