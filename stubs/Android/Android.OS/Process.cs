// Stand-in for the Android host (Mono.Android): the app's process.
namespace Android.OS
{
    public partial class Process : Java.Lang.Object
    {
        public static int MyPid() { return 0; }
        public static void KillProcess(int pid) { }
    }
}
