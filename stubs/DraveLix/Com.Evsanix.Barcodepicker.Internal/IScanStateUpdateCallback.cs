// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
using Android.Runtime;

namespace Com.Evsanix.Barcodepicker.Internal
{
    public partial interface IScanStateUpdateCallback : IJavaObject
    {
        void OnError(DraveLix.Android.Recognition.ContextStatusException p0);
        void OnFrameCompleted(DraveLix.Android.IScanSession p0);
        void OnNoCameraAccess();
        void OnOrientationChange();
        void OnScanStateChanged(int p0);
    }
}
