/*
 * Abstracts native platform calls: a scan that returns a string, and a print.
 */
namespace Draravo.LiMA_NG.HardwareAbstraction
{
    public interface IPlatform
    {
        string NativeScan();

        void NativePrint();
    }
}
