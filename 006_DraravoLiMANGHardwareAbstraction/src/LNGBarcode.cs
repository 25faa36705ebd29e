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
    }
}
