// Stand-in for the Android host (Mono.Android): the device's storage folders.
namespace Android.OS
{
    public partial class Environment : Java.Lang.Object
    {
        public static Java.IO.File ExternalStorageDirectory { get; }
    }
}
