// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
using System.Collections.Generic;
using Android.Runtime;

namespace DraveLix.Android
{
    public partial interface IScanSession : IJavaObject
    {
        IList<DraveLix.Android.Recognition.Barcode> NewlyRecognizedCodes { get; }
        void StopScanning();
    }
}
