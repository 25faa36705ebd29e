// Stand-in for the Android host (Mono.Android): the priority of a notification.
namespace Android.App
{
    public enum NotificationPriority
    {
        Min = -2,
        Low = -1,
        Default = 0,
        High = 1,
        Max = 2,
    }
}
