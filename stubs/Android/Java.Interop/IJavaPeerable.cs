// Stand-in for the Android host (Mono.Android): a managed peer of a Java object (Java.Interop).
using System;

namespace Java.Interop
{
    public partial interface IJavaPeerable : IDisposable
    {
        JniPeerMembers JniPeerMembers { get; }
        JniObjectReference PeerReference { get; }
    }
}
