// Stand-in for the Android host (Mono.Android): wraps a managed object where Java takes an object
// (an adapter's item); Instance hands the object back.
namespace Android.Runtime
{
    public sealed partial class JavaObject : Java.Lang.Object
    {
        public JavaObject(object inst) { Instance = inst; }

        public object Instance { get; }

        public override string ToString() { return Instance?.ToString(); }
    }
}
