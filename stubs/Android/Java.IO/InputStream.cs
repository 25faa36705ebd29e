// Stand-in for the Android host (Mono.Android): java.io.InputStream. No device is here, so no
// byte is ever waiting.
namespace Java.IO
{
    public partial class InputStream : Java.Lang.Object
    {
        public virtual int Available() { return 0; }
    }
}
