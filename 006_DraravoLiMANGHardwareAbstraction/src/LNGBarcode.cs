namespace Draravo.LiMA_NG.HardwareAbstraction
{
    /// <summary>
    /// One decoded barcode: its text as read and the symbology the engine reported.
    /// </summary>
    public class LNGBarcode
    {
        public LNGBarcode(string content, BarcodeSymbology symbology)
        {
            Content = content;
            Symbology = symbology;
        }

        public string Content { get; private set; }

        public BarcodeSymbology Symbology { get; private set; }

        /// <summary>
        /// True for the symbologies that carry a GTIN: EAN-8, EAN-13, UPC-A, UPC-E and GS1 DataBar.
        /// </summary>
        public bool IsGTIN
        {
            get
            {
                switch (Symbology)
                {
                    case BarcodeSymbology.BC_Ean8:
                    case BarcodeSymbology.BC_Ean13:
                    case BarcodeSymbology.BC_UPCA:
                    case BarcodeSymbology.BC_UPCE0:
                    case BarcodeSymbology.BC_UPCE1:
                    case BarcodeSymbology.BC_GS1Databar:
                    case BarcodeSymbology.BC_GS1DatabarExp:
                    case BarcodeSymbology.BC_GS1DatabarLim:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}
