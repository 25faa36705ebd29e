// Stand-in for the Android host (Mono.Android): the device's storage folders, under the device folder.
namespace Android.OS
{
    public partial class Environment : Java.Lang.Object
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Android.App.ActivityThread.DevicePath("storage", "emulated", "0"));
    }
}
