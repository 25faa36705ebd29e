// Stand-in for the Android host (Mono.Android): how a start command was delivered.
using System;

namespace Android.App
{
    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }
}
