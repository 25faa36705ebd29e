using System;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    /// <summary>
    /// Barcode engine for Pepperl+Fuchs (ecom) handhelds. Their scanner library is not part of
    /// this build, so the engine only keeps its enabled state: it starts no read and reports no
    /// barcode.
    /// </summary>
    public class BarcodeEngine_ECOM : IBarcodeEngine
    {
        private bool enabled = false;

        public event EventHandler<LNGBarcodeAvailableEventArgs> OnBarcode;
        public event EventHandler OnDeviceHardwareButton;

        public bool IsScanning => false;

        public bool HasUI => false;

        public void Initialize()
        {
        }

        public void Configure()
        {
        }

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            enabled = false;
        }

        public void Scan()
        {
            if (!enabled)
            {
                throw new LNGBarcodeScannerException(LNGResourceManager.Instance.GetString("AtemptToUseUninitializedBarcodeScanner"));
            }
        }

        public void Continue()
        {
        }

        public void ShutDown()
        {
            Disable();
        }
    }
}
