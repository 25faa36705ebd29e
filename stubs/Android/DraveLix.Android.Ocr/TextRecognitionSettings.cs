// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
namespace DraveLix.Android.Ocr
{
    public partial class TextRecognitionSettings : Java.Lang.Object
    {
    }
}
