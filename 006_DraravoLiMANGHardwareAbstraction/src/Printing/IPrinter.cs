/*
 * Printer contract: asynchronously prints a ParsedLayout and exposes the printed image as a byte
 * array.
 */
using Draravo.LiMA_NG.Common;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.HardwareAbstraction.Printing
{
    public interface IPrinter
    {
        string Descriptor { get; }

        Task Print(ParsedLayout pl);

        byte[] GetPrintedImageStream();
    }
}
