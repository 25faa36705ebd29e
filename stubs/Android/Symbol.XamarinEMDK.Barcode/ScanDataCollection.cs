// Stand-in for Symbol EMDK: a device that is not here.
using System.Collections.Generic;

namespace Symbol.XamarinEMDK.Barcode
{
    public partial class ScanDataCollection : Java.Lang.Object
    {
        public enum LabelType
        {
            Unknown, Code128, Ean13, Ean8, I2of5, Auspostal, Aztec, Bookland, Canpostal, Chinese2of5,
            Codabar, Code11, Code32, Code39, Code93, CompositeAb, CompositeC, Coupon, D2of5,
            DatabarCoupon, Datamatrix, Dutchpostal, Gs1Databar, Gs1DatabarExp, Gs1DatabarLim, Hanxin,
            Iata2of5, Isbt128, Jappostal, Korean3of5, Mailmark, Matrix2of5, Maxicode, Micropdf,
            Microqr, Msi, Ocr, Pdf417, Qrcode, Signature, Tlc39, Trioptic39, Ukpostal, Upca, Upce0,
            Upce1, Us4state, Us4stateFics, Usplanet
        }

        public partial class ScanData : Java.Lang.Object
        {
            public virtual string Data { get; set; }

            public virtual LabelType LabelType { get; set; }
        }

        public virtual ScannerResults Result { get; set; }

        /// <summary>
        /// Always a new empty list here, whatever Result holds; EMDK returns the barcodes the
        /// scanner decoded.
        /// </summary>
        public virtual IList<ScanData> GetScanData()
        {
            return new List<ScanData>();
        }
    }
}
