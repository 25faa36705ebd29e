// Stand-in for Symbol EMDK: a device that is not here.
namespace Symbol.XamarinEMDK.Barcode
{
    public partial class ScannerConfig : Java.Lang.Object
    {
        public enum DecodeAudioFeedbackMode
        {
            Disable, Local, Remote, Both
        }

        public enum DecodeLEDFeedbackMode
        {
            Disable, Local, Remote, Both
        }

        public enum SecurityLevel
        {
            Level0, Level1, Level2, Level3
        }

        public partial class ScanParameters : Java.Lang.Object
        {
            public virtual bool DecodeHapticFeedback { get; set; }

            public virtual ScannerConfig.DecodeAudioFeedbackMode DecodeAudioFeedbackMode { get; set; }

            public virtual ScannerConfig.DecodeLEDFeedbackMode DecodeLEDFeedbackMode { get; set; }
        }

        public partial class DecoderParameters : Java.Lang.Object
        {
            public partial class AustralianPostalDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class AztecDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class CanadianPostalDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Chinese2of5Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class CodaBarDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Code11Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Code128Decoder : Java.Lang.Object
            {
                public virtual bool Enabled { get; set; }
                public virtual bool EnableEan128 { get; set; }
                public virtual bool EnableIsbt128 { get; set; }
                public virtual bool EnablePlain { get; set; }
                public virtual ScannerConfig.SecurityLevel SecurityLevel { get; set; }
            }

            public partial class Code39Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Code93Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class CompositeABDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class CompositeCDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class D2of5Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class DataMatrixDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class DutchPostalDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Ean13Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Ean8Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Gs1DatabarDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Gs1DatabarExpDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Gs1DatabarLimDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class HanXinDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class I2of5Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class JapanesePostalDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Korean3of5Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class MailMarkDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Matrix2of5Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class MaxiCodeDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class MicroPdfDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class MicroQrDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class MsiDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Pdf417Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class QrCodeDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class SignatureDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Tlc39Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class TriOptic39Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class UkPostalDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class UpcaDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Upce0Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Upce1Decoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Us4StateDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class Us4StateFicsDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class UsPlanetDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public partial class UsPostNetDecoder : Java.Lang.Object { public virtual bool Enabled { get; set; } }
            public virtual AustralianPostalDecoder AustralianPostal { get; set; } = new AustralianPostalDecoder();
            public virtual AztecDecoder Aztec { get; set; } = new AztecDecoder();
            public virtual CanadianPostalDecoder CanadianPostal { get; set; } = new CanadianPostalDecoder();
            public virtual Chinese2of5Decoder Chinese2of5 { get; set; } = new Chinese2of5Decoder();
            public virtual CodaBarDecoder CodaBar { get; set; } = new CodaBarDecoder();
            public virtual Code11Decoder Code11 { get; set; } = new Code11Decoder();
            public virtual Code128Decoder Code128 { get; set; } = new Code128Decoder();
            public virtual Code39Decoder Code39 { get; set; } = new Code39Decoder();
            public virtual Code93Decoder Code93 { get; set; } = new Code93Decoder();
            public virtual CompositeABDecoder CompositeAB { get; set; } = new CompositeABDecoder();
            public virtual CompositeCDecoder CompositeC { get; set; } = new CompositeCDecoder();
            public virtual D2of5Decoder D2of5 { get; set; } = new D2of5Decoder();
            public virtual DataMatrixDecoder DataMatrix { get; set; } = new DataMatrixDecoder();
            public virtual DutchPostalDecoder DutchPostal { get; set; } = new DutchPostalDecoder();
            public virtual Ean13Decoder Ean13 { get; set; } = new Ean13Decoder();
            public virtual Ean8Decoder Ean8 { get; set; } = new Ean8Decoder();
            public virtual Gs1DatabarDecoder Gs1Databar { get; set; } = new Gs1DatabarDecoder();
            public virtual Gs1DatabarExpDecoder Gs1DatabarExp { get; set; } = new Gs1DatabarExpDecoder();
            public virtual Gs1DatabarLimDecoder Gs1DatabarLim { get; set; } = new Gs1DatabarLimDecoder();
            public virtual HanXinDecoder HanXin { get; set; } = new HanXinDecoder();
            public virtual I2of5Decoder I2of5 { get; set; } = new I2of5Decoder();
            public virtual JapanesePostalDecoder JapanesePostal { get; set; } = new JapanesePostalDecoder();
            public virtual Korean3of5Decoder Korean3of5 { get; set; } = new Korean3of5Decoder();
            public virtual MailMarkDecoder MailMark { get; set; } = new MailMarkDecoder();
            public virtual Matrix2of5Decoder Matrix2of5 { get; set; } = new Matrix2of5Decoder();
            public virtual MaxiCodeDecoder MaxiCode { get; set; } = new MaxiCodeDecoder();
            public virtual MicroPdfDecoder MicroPDF { get; set; } = new MicroPdfDecoder();
            public virtual MicroQrDecoder MicroQR { get; set; } = new MicroQrDecoder();
            public virtual MsiDecoder Msi { get; set; } = new MsiDecoder();
            public virtual Pdf417Decoder Pdf417 { get; set; } = new Pdf417Decoder();
            public virtual QrCodeDecoder QrCode { get; set; } = new QrCodeDecoder();
            public virtual SignatureDecoder Signature { get; set; } = new SignatureDecoder();
            public virtual Tlc39Decoder Tlc39 { get; set; } = new Tlc39Decoder();
            public virtual TriOptic39Decoder TriOptic39 { get; set; } = new TriOptic39Decoder();
            public virtual UkPostalDecoder UkPostal { get; set; } = new UkPostalDecoder();
            public virtual UpcaDecoder Upca { get; set; } = new UpcaDecoder();
            public virtual Upce0Decoder Upce0 { get; set; } = new Upce0Decoder();
            public virtual Upce1Decoder Upce1 { get; set; } = new Upce1Decoder();
            public virtual Us4StateDecoder Us4State { get; set; } = new Us4StateDecoder();
            public virtual Us4StateFicsDecoder Us4StateFics { get; set; } = new Us4StateFicsDecoder();
            public virtual UsPlanetDecoder UsPlanet { get; set; } = new UsPlanetDecoder();
            public virtual UsPostNetDecoder UsPostNet { get; set; } = new UsPostNetDecoder();
        }

        public virtual ScanParameters ScanParams { get; set; } = new ScanParameters();

        /// <summary>
        /// Each decoder starts with Enabled false, the C# default, and nothing ties this object to
        /// a scanner; in EMDK the config read through the scanner carries the device's current
        /// settings.
        /// </summary>
        public virtual DecoderParameters DecoderParams { get; set; } = new DecoderParameters();
    }
}
