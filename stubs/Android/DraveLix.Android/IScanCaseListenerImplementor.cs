// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
namespace DraveLix.Android
{
    public sealed partial class IScanCaseListenerImplementor : Java.Lang.Object, IScanCaseListener
    {
        public IScanCaseListenerImplementor(object sender) { }
    }
}
