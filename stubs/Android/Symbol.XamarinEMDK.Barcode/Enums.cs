// Stand-in for Symbol EMDK: a device that is not here.
namespace Symbol.XamarinEMDK.Barcode
{
    public enum ScannerResults
    {
        Success,
        Failure
    }
}
