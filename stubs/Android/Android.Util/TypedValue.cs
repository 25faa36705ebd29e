// Stand-in for the Android host (Mono.Android): converts dimension units.
namespace Android.Util
{
    public partial class TypedValue : Java.Lang.Object
    {
    }
}
