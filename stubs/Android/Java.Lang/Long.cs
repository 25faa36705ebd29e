// Stand-in for the Android host (Mono.Android): java.lang.Long.
namespace Java.Lang
{
    public sealed partial class Long : Object
    {
    }
}
