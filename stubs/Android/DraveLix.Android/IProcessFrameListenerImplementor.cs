// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
using System;

namespace DraveLix.Android
{
    public sealed partial class IProcessFrameListenerImplementor : Java.Lang.Object, IProcessFrameListener
    {
        public EventHandler<ProcessFrameEventArgs> Handler;

        public IProcessFrameListenerImplementor(object sender) { }

        public static bool __IsEmpty(IProcessFrameListenerImplementor value) { return value.Handler == null; }
    }
}
