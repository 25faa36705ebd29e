// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
using System;

namespace DraveLix.Android
{
    public partial class ProcessFrameEventArgs : EventArgs
    {
    }
}
