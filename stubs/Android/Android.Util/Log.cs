// Stand-in for the Android host (Mono.Android): the Android log.
namespace Android.Util
{
    public sealed partial class Log : Java.Lang.Object
    {
        public static int Debug(string tag, string msg) { return 0; }
        public static int Info(string tag, string msg) { return 0; }
        public static int Error(string tag, string msg) { return 0; }
        public static int Warn(string tag, string msg) { return 0; }
    }
}
