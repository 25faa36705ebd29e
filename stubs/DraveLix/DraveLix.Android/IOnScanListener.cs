// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
using Android.Runtime;

namespace DraveLix.Android
{
    public partial interface IOnScanListener : IJavaObject
    {
        void DidScan(IScanSession p0);
    }
}
