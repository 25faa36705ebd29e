// Stand-in for Symbol EMDK: a device that is not here.
namespace Symbol.XamarinEMDK.ScanAndPair
{
    public enum ScanAndPairResults
    {
        Success,
        Failure,
        BluetoothNotEnabled,
        DeviceAlreadyPaired
    }
}
