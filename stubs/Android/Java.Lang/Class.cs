// Stand-in for the Android host (Mono.Android): java.lang.Class, the runtime class of a Java object.
namespace Java.Lang
{
    public sealed partial class Class : Object
    {
        public string Name { get; }
        public Java.Lang.Reflect.Field GetDeclaredField(string name) { return null; }
    }
}
