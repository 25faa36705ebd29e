// Stand-in for the Android host (Mono.Android): Android.Icu.Text.SimpleDateFormat.
namespace Android.Icu.Text
{
    public partial class SimpleDateFormat : DateFormat
    {
        public SimpleDateFormat(string pattern)
        {
        }
    }
}
