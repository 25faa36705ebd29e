/*
 * Buffers text in memory as StringWriter does, but reports the encoding given to its constructor.
 */
using System.IO;
using System.Text;

namespace Draravo.LiMA_NG.Common
{
    public sealed class AnyEncodingStringWriter : StringWriter
    {
        public AnyEncodingStringWriter(Encoding desiredEncoding)
        {
            this.Encoding = desiredEncoding;
        }

        public override Encoding Encoding { get; }
    }
}
