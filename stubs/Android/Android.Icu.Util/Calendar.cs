// Stand-in for the Android host (Mono.Android): Android.Icu.Util.Calendar; an instance holds the
// current time.
namespace Android.Icu.Util
{
    public abstract partial class Calendar : Java.Lang.Object
    {
        public static Calendar GetInstance(TimeZone zone, Java.Util.Locale aLocale)
        {
            return new GregorianCalendar { Time = new Java.Util.Date() };
        }

        public virtual Java.Util.Date Time { get; set; }
    }
}
