// Stand-in for the Android host (Mono.Android): a key/value store passed between activities.
namespace Android.OS
{
    public sealed partial class Bundle : Java.Lang.Object
    {
        public Bundle() { }
        public Bundle(Bundle b) { }
    }
}
