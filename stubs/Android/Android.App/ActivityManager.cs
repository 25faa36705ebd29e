// Stand-in for the Android host (Mono.Android): tells about running activities and services.
using System.Collections.Generic;

namespace Android.App
{
    public partial class ActivityManager : Java.Lang.Object
    {
        public virtual IList<RunningServiceInfo> GetRunningServices(int maxNum) { return new List<RunningServiceInfo>(); }

        public partial class RunningServiceInfo : Java.Lang.Object
        {
            public Android.Content.ComponentName Service { get; set; }
            public bool Foreground { get; set; }
        }
    }
}
