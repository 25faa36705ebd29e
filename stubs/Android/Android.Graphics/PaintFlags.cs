// Stand-in for the Android host (Mono.Android): flags of a paint.
using System;

namespace Android.Graphics
{
    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        LinearText = 64
    }
}
