// Stand-in for the Android host (Mono.Android): a managed peer of a Java object.
using System;

namespace Android.Runtime
{
    public partial interface IJavaObject : IDisposable
    {
    }
}
