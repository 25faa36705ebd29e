using System;
using System.Linq;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.HardwareAbstraction.Printing
{
    /// <summary>
    /// Byte-level link to a device; callers are expected to connect before writing or reading.
    /// </summary>
    public interface ITransport
    {
        string Descriptor { get; }

        bool IsConnected { get; }        

        Task Connect();

        void Disconnect();

        /// <summary>
        /// Clears unread input so a following response read does not pick up stale bytes.
        /// </summary>
        Task CleanInputBuffer();

        Task Write(byte[] buffer, int length);

        /// <summary>
        /// Writes bytes in the specified array; reads outLength bytes from the port into the returned byte array; 
        /// throws TimeoutException if operation does not complete within the time specified by the timeout argument.
        /// </summary>
        /// <param name="buffer">The buffer to write.</param>
        /// <param name="outLength">The number of bytes to read from the input buffer.</param>
        /// <param name="timeout">The response timeout (in milliseconds).</param>
        Task<byte[]> WriteAndWaitForResponse(byte[] buffer, int length, int outLength, int timeout);
        
        /// <summary>
        /// Fills the caller's outBuffer instead of allocating one, and returns the number of bytes
        /// read.
        /// </summary>
        Task<int> WriteAndWaitForResponse(byte[] buffer, int length, byte[] outBuffer, int outLength, int timeout);

        Task<byte[]> Read(int length);
        /// <summary>
        /// The timeout is in milliseconds, as in WriteAndWaitForResponse.
        /// </summary>
        Task<byte[]> Read(int length, int timeout);

        Task<int> Read(byte[] buffer, int length);
        Task<int> Read(byte[] buffer, int length, int timeout);


    }
}
