using System;

namespace Draravo.LiMA_NG.HardwareAbstraction
{
    /// <summary>
    /// Carries a barcode from a scanning engine to the subscribers of OnBarcode.
    /// </summary>
    public class LNGBarcodeAvailableEventArgs : EventArgs
    {
        public LNGBarcodeAvailableEventArgs(LNGBarcode barcode)
        {
            Barcode = barcode;
        }

        public LNGBarcode Barcode { get; private set; }
    }
}
