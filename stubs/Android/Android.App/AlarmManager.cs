// Stand-in for the Android host (Mono.Android): schedules intents to run later.
namespace Android.App
{
    public partial class AlarmManager : Java.Lang.Object
    {
        public virtual void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) { }
    }
}
