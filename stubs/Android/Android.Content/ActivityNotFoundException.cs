// Stand-in for the Android host (Mono.Android): no activity answers an intent.
namespace Android.Content
{
    public partial class ActivityNotFoundException : Android.Util.AndroidRuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}
