// Stand-in for the Android host (Mono.Android): Android.Icu.Text.DateFormat.
namespace Android.Icu.Text
{
    public abstract partial class DateFormat : Java.Lang.Object
    {
        public virtual string Format(Java.Util.Date date)
        {
            return null;
        }
    }
}
