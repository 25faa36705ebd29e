// Stand-in for the Android host (Mono.Android): Android.Icu.Util.Calendar.
namespace Android.Icu.Util
{
    public abstract partial class Calendar : Java.Lang.Object
    {
        public static Calendar GetInstance(TimeZone zone, Java.Util.Locale aLocale)
        {
            return null;
        }

        public virtual Java.Util.Date Time { get; set; }
    }
}
