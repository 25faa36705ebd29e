// Stand-in for the Android host (Mono.Android): the launch flags of an intent.
using System;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 1073741824,
        SingleTop = 536870912,
        NewTask = 268435456,
        MultipleTask = 134217728,
        ClearTop = 67108864,
        ForwardResult = 33554432,
        ReorderToFront = 131072,
        ClearTask = 32768,
    }
}
