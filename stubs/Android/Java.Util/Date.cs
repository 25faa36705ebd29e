// Stand-in for the Android host (Mono.Android): Java.Util.Date, an instant in milliseconds since
// 1970 (UTC); a new Date is now.
namespace Java.Util
{
    public partial class Date : Java.Lang.Object
    {
        public Date() : this(System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) { }

        public Date(long time) { Time = time; }

        public long Time { get; set; }
    }
}
