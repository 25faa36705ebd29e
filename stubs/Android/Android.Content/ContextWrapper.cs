// Stand-in for the Android host (Mono.Android): Android.Content.ContextWrapper.
namespace Android.Content
{
    public partial class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context context) { }
    }
}
