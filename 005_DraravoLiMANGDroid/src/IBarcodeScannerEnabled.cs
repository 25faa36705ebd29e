/*
 * Contract for screens that start barcode scans and register or deregister for scanner input.
 */
namespace Draravo.LiMA_NG.Droid
{
    public interface IBarcodeScannerEnabled
    {
        void Scan();
        void ContinueWithBarcodeScanning();
        bool DeregisterForBarcodes();
        void RegisterForBarcodes();
    }
}
