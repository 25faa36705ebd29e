// Stand-in for the Android host (Mono.Android): how a span grows when text is inserted at its ends.
using System;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
    }
}
