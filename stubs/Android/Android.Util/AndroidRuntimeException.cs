// Stand-in for the Android host (Mono.Android): android.util.AndroidRuntimeException.
namespace Android.Util
{
    public partial class AndroidRuntimeException : Java.Lang.RuntimeException
    {
        public AndroidRuntimeException(string message) : base(message) { }
    }
}
