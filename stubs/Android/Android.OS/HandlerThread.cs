// Stand-in for the Android host (Mono.Android): a thread with a message loop.
namespace Android.OS
{
    public partial class HandlerThread : Java.Lang.Thread
    {
        public HandlerThread(string name) { }
        public virtual Looper Looper { get; }
    }
}
