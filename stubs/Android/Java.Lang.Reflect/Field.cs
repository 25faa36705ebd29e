// Stand-in for the Android host (Mono.Android): java.lang.reflect.Field, a field of a Java class.
namespace Java.Lang.Reflect
{
    public sealed partial class Field : Java.Lang.Object
    {
        public bool Accessible { get; set; }
        public void Set(Java.Lang.Object obj, Java.Lang.Object value) { }
    }
}
