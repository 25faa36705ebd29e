// Stand-in for the Android host (Mono.Android): the flags of a pending intent.
using System;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728,
        CancelCurrent = 268435456,
        NoCreate = 536870912,
        OneShot = 1073741824,
        Immutable = 67108864,
    }
}
