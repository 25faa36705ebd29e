/*
 * Stands in for the link to a printer when nothing is attached. Connect and Disconnect only toggle
 * IsConnected, writes are dropped, and every read or response completes at once with zero-filled
 * bytes or a count of zero. Printer.Print connects it when IsConnected is false and disconnects it
 * when the job ends.
 */
using Draravo.LiMA_NG.HardwareAbstraction.Printing;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid.Printing
{
    /// <summary>
    /// Transport without a device behind it, for printers that produce their output themselves
    /// (e.g. ImageFilePrinter): it connects at once, takes every write and never receives a byte.
    /// </summary>
    public class DummyTransport : ITransport
    {
        public string Descriptor
        {
            get { return "Dummy"; }
        }

        public bool IsConnected { get; private set; }

        public Task Connect()
        {
            IsConnected = true;
            return Task.CompletedTask;
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        public Task CleanInputBuffer()
        {
            return Task.CompletedTask;
        }

        public Task Write(byte[] buffer, int length)
        {
            return Task.CompletedTask;
        }

        public Task<byte[]> WriteAndWaitForResponse(byte[] buffer, int length, int outLength, int timeout)
        {
            // Gives a zero-filled array of the asked length, e.g. outLength 4 yields four zero
            // bytes.
            return Task.FromResult(new byte[outLength]);
        }

        public Task<int> WriteAndWaitForResponse(byte[] buffer, int length, byte[] outBuffer, int outLength, int timeout)
        {
            // Reports zero bytes received and leaves outBuffer as it is.
            return Task.FromResult(0);
        }

        public Task<byte[]> Read(int length)
        {
            // Passes a 30000 ms timeout, which the dummy ignores.
            return Read(length, 30000);
        }

        public Task<byte[]> Read(int length, int timeout)
        {
            return Task.FromResult(new byte[length]);
        }

        public Task<int> Read(byte[] buffer, int length)
        {
            return Read(buffer, length, 30000);
        }

        public Task<int> Read(byte[] buffer, int length, int timeout)
        {
            return Task.FromResult(0);
        }
    }
}
