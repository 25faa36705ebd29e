// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
using System;

namespace DraveLix.Android
{
    public sealed partial class IPropertyChangeListenerImplementor : Java.Lang.Object, IPropertyChangeListener
    {
        public EventHandler<PropertyChangeEventArgs> Handler;

        public IPropertyChangeListenerImplementor(object sender) { }

        public static bool __IsEmpty(IPropertyChangeListenerImplementor value) { return value.Handler == null; }
    }
}
