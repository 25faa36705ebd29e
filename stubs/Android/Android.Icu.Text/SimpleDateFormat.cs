// Stand-in for the Android host (Mono.Android): Android.Icu.Text.SimpleDateFormat, formatting in
// the device's time zone; "Z" is the zone offset as "+hhmm".
namespace Android.Icu.Text
{
    public partial class SimpleDateFormat : DateFormat
    {
        private readonly string pattern;

        public SimpleDateFormat(string pattern)
        {
            this.pattern = pattern;
        }

        public override string Format(Java.Util.Date date)
        {
            System.DateTimeOffset local = System.DateTimeOffset.FromUnixTimeMilliseconds(date.Time).ToLocalTime();
            if (pattern == "Z")
            {
                System.TimeSpan offset = local.Offset;
                return (offset < System.TimeSpan.Zero ? "-" : "+") + offset.ToString("hhmm");
            }
            return local.ToString(pattern, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
