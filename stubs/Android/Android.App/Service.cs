// Stand-in for the Android host (Mono.Android): a component that runs without a screen.
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public partial class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public virtual IBinder OnBind(Intent intent) { return null; }
        [return: GeneratedEnum]
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) { return StartCommandResult.Sticky; }
        /// <summary>
        /// Does nothing here; Android promotes the service and shows the notification.
        /// </summary>
        public void StartForeground(int id, Notification notification) { }
        public void StopSelf() { ActivityThread.StopService(GetType()); }
    }
}
