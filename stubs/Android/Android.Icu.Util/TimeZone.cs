// Stand-in for the Android host (Mono.Android): Android.Icu.Util.TimeZone.
namespace Android.Icu.Util
{
    public abstract partial class TimeZone : Java.Lang.Object
    {
        public static TimeZone GetTimeZone(string id)
        {
            return null;
        }
    }
}
