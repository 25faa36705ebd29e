// Stand-in for the Android host (Mono.Android): Android.Icu.Util.GregorianCalendar, the calendar
// Calendar.GetInstance hands out.
namespace Android.Icu.Util
{
    public partial class GregorianCalendar : Calendar
    {
    }
}
