// Stand-in for the Android host (Mono.Android): a Context that hands on to another.
namespace Android.Content
{
    public partial class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context context) { }
    }
}
