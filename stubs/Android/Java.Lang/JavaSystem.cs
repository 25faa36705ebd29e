// Stand-in for the Android host (Mono.Android): java.lang.System. Exit ends the app as its process
// ending does (every activity finished); nothing starts it again (AlarmManager sets no alarm).
namespace Java.Lang
{
    public sealed partial class JavaSystem : Object
    {
        public static long CurrentTimeMillis() { return System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
        public static void Exit(int status) { Android.App.ActivityThread.FinishTask(); }
    }
}
