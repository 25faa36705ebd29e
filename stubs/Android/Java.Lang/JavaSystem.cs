// Stand-in for the Android host (Mono.Android): java.lang.System.
namespace Java.Lang
{
    public sealed partial class JavaSystem : Object
    {
        public static long CurrentTimeMillis() { return System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
        public static void Exit(int status) { }
    }
}
