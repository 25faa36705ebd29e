// Stand-in for the Android host (Mono.Android): the JNI members of a bound Java type (Java.Interop).
using System;

namespace Java.Interop
{
    public partial class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType) { JniPeerTypeName = jniPeerTypeName; ManagedPeerType = managedPeerType; }
        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
    }
}
