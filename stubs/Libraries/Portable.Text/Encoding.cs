// Stand-in for Portable.Text.Encoding (not served here): the portable library's Encoding, handing
// on to System.Text.Encoding, with the code pages (such as 1252) from System.Text's code page
// provider.
namespace Portable.Text
{
    /// <summary>
    /// A text encoding as the portable library names it; each instance wraps a System.Text
    /// encoding.
    /// </summary>
    public class Encoding
    {
        private readonly System.Text.Encoding encoding;

        static Encoding()
        {
            // Registers the Windows code pages, which .NET does not carry by default.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }

        private Encoding(System.Text.Encoding encoding)
        {
            this.encoding = encoding;
        }

        public static Encoding UTF8
        {
            get { return new Encoding(System.Text.Encoding.UTF8); }
        }

        public static Encoding GetEncoding(int codepage)
        {
            return new Encoding(System.Text.Encoding.GetEncoding(codepage));
        }

        /// <summary>
        /// Converts bytes from one encoding to another, as System.Text.Encoding.Convert does.
        /// </summary>
        public static byte[] Convert(Encoding srcEncoding, Encoding dstEncoding, byte[] bytes)
        {
            return System.Text.Encoding.Convert(srcEncoding.encoding, dstEncoding.encoding, bytes);
        }

        public string GetString(byte[] bytes, int index, int count)
        {
            return encoding.GetString(bytes, index, count);
        }
    }
}
