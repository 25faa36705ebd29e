// Stand-in for the Android host (Mono.Android): Java.Lang.Object, the base of every bound Java type.
using System;

namespace Java.Lang
{
    public partial class Object : IDisposable
    {
        public Object() { }
        public virtual void Dispose() { }
    }
}
