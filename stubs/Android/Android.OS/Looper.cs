// Stand-in for the Android host (Mono.Android): the message loop of a thread.
namespace Android.OS
{
    public sealed partial class Looper : Java.Lang.Object
    {
        public static Looper MyLooper() { return null; }
    }
}
