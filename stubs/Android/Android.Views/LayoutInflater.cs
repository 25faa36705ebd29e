// Stand-in for the Android host (Mono.Android): builds views from layout resources.
using Android.Content;

namespace Android.Views
{
    public abstract partial class LayoutInflater : Java.Lang.Object
    {
        public static LayoutInflater From(Context context) { return null; }
        public virtual View Inflate(int resource, ViewGroup root) { return null; }
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot) { return null; }
    }
}
