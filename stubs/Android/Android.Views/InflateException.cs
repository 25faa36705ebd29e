// Stand-in for the Android host (Mono.Android): a layout that cannot be built.
namespace Android.Views
{
    public partial class InflateException : Android.Util.AndroidRuntimeException
    {
        public InflateException(string message) : base(message) { }
    }
}
