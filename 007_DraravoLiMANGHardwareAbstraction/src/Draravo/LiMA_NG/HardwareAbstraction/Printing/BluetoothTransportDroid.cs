/*
 * Wraps an Android Bluetooth RFCOMM socket to a device at a fixed address behind ITransport, so
 * callers can connect, send bytes and read replies. Connect builds the socket lazily through
 * CreateSocket, which checks the adapter, the device and an optional PIN, and then opens the
 * socket on a background task. Every read and write goes through the single Socket property, so
 * Connect must finish before any of them. Java-layer failures are logged and rethrown as
 * TransportException with a failure reason, and each transferred buffer is logged in escaped form.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Text;

using Android.Bluetooth;
using Java.IO;
using Java.Util;

using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.HardwareAbstraction.Printing
{
    public class BluetoothTransportDroid : ITransport
    {
        /// <summary>
        /// Service UUID string that UUID.FromString parses when the RFCOMM socket is created.
        /// Changing it changes which service on the device the socket targets.
        /// </summary>
        private string UU_ID = "00001101-0000-1000-8000-00805f9b34fb";

        /// <summary>
        /// Only stores the address and PIN, and no Bluetooth call happens until Connect. A null or
        /// empty PIN means no PIN is set on the device.
        /// </summary>
        public BluetoothTransportDroid(string btaddress, string pin = null)
        {
            this.BTAddress = btaddress;
            this.PIN = pin;
        }

        /// <summary>
        /// Gets the connected.
        /// ATTENTION: Call connect first!
        /// </summary>
        /// <value><c>true</c> if connected; otherwise, <c>false</c>.</value>
        public bool IsConnected
        {
            get
            {
                // False before the first Connect, after Disconnect and after a failed Connect,
                // since each of these leaves Socket null.
                return this.Socket != null && this.Socket.IsConnected;
            }
        }

        public string Descriptor
        {
            get
            {
                return "Bluetooth [" + this.BTAddress + "]";
            }
        }

        #region "Properties"

        private string BTAddress { get; set; }

        private string PIN { get; set; }

        private BluetoothSocket Socket { get; set; }

        #endregion

        #region "Public"

        public Task Connect()
        {
            // The blocking Java connect runs on a thread pool thread. Exceptions thrown by
            // CreateSocket pass out of the task unchanged and leave Socket null.
            return Task.Run(() =>
            {
                // An existing socket is reused. A socket whose connect failed is discarded.
                // Disconnect clears it so the next Connect builds a new one.
                if (this.Socket == null)
                {
                    this.Socket = this.CreateSocket();
                }

                try
                {
                    this.Socket.Connect();
                }
                catch (Java.IO.IOException e)
                {
                    NGLog.Logger().Error(e, "BluetoothTransport:Connect() Failed to connect " + this.Descriptor);
                    // A failed socket cannot be connected again, so it is dropped and the next
                    // Connect builds a new one.
                    try
                    {
                        this.Socket.Close();
                    }
                    catch (Java.IO.IOException)
                    {
                    }
                    this.Socket = null;
                    throw new TransportException(TransportException.FailureReason.ConnectionFailed, "Failed to connect " + this.Descriptor);
                }

                NGLog.Logger().Information("BluetoothTransport:Connect() -> Connected to " + this.BTAddress);
            });
        }

        public void Disconnect()
        {
            // The null check makes a repeated Disconnect do nothing. Clearing Socket after Close
            // and Dispose makes the next Connect create a fresh socket.
            if (this.Socket != null)
            {
                this.Socket.Close();
                this.Socket.Dispose();
                this.Socket = null;
            }
        }

        public async Task CleanInputBuffer()
        {
            try
            {
                // This discards the bytes waiting in the socket's input stream. The call goes
                // through Socket with no null check, so Connect must have succeeded first.
                Java.IO.InputStream input = ((Android.Runtime.InputStreamInvoker)this.Socket.InputStream).BaseInputStream;
                int available;
                // Available counts the bytes readable without blocking, so the loop stops as soon
                // as the stream is momentarily empty, and bytes arriving afterwards are kept. Each
                // pass reads into a throwaway array of that size.
                while ((available = input.Available()) > 0)
                {
                    await this.Socket.InputStream.ReadAsync(new byte[available], 0, available);
                }
            }
            catch (IOException e)
            {
                NGLog.Logger().Error(e, "BluetoothTransport:CleanInputBuffer() failed");
                // IOException resolves to Java.IO.IOException here because System.IO is not
                // imported. Any other exception leaves the method unwrapped.
                throw new TransportException(TransportException.FailureReason.CommunicationFailed, "Socket.InputStream.FlushAsync() failed!");
            }

            NGLog.Logger().Debug("BluetoothTransport:CleanInputBuffer()");
        }

        public async Task<byte[]> Read(int length)
        {
            // 30000 ms, 30 seconds, is the timeout for both Read overloads that take none.
            return await this.Read(length, 30000);
        }

        public async Task<byte[]> Read(int length, int timeout)
        {
            byte[] buf = new byte[length];

            // The byte count is discarded. If one ReadAsync returns fewer than length bytes, the
            // tail of buf stays zero: for length 8 and 5 bytes received, positions 5 to 7 are 0.
            await this.Read(buf, buf.Length, timeout);

            return buf;
        }

        public async Task<int> Read(Byte[] buffer, int length)
        {
            return await this.Read(buffer, length, 30000);
        }

        public async Task<int> Read(Byte[] buffer, int length, int timeout)
        {
            CancellationTokenSource cts = new CancellationTokenSource();
            // CancelAfter takes milliseconds. A cancellation during ReadAsync is turned into the
            // same CommunicationFailed exception as an I/O error, so the reason alone does not
            // separate a timeout from a broken link.
            cts.CancelAfter(timeout);

            int bytesRead = 0;

            try
            {
                // This is a single ReadAsync call that may return fewer bytes than length, and
                // that count is what the caller gets back.
                bytesRead = await this.Socket.InputStream.ReadAsync(buffer, 0, length, cts.Token);
            }
            catch (IOException e)
            {
                NGLog.Logger().Error(e, "BluetoothTransport:Read of " + length + " byte(s) failed");
                throw new TransportException(TransportException.FailureReason.CommunicationFailed, "Socket.InputStream.ReadAsync() failed!");
            }
            catch (OperationCanceledException)
            {
                throw new TransportException(TransportException.FailureReason.CommunicationFailed, "Socket.InputStream.ReadAsync() failed!");
            }

            NGLog.Logger().Debug(String.Format("BluetoothTransport:Read() -> Read {0} bytes: [{1}]", buffer.Length, this.EscapeBuffer(buffer)));

            return bytesRead;
        }

        public async Task Write(byte[] buffer, int length)
        {
            try
            {
                // Writes have no timeout. Length bytes from the start of buffer are sent.
                await this.Socket.OutputStream.WriteAsync(buffer, 0, length);
            }
            catch (IOException e)
            {
                NGLog.Logger().Error(e, "BluetoothTransport:Write of " + length + " byte(s) failed");
                throw new TransportException(TransportException.FailureReason.CommunicationFailed, "Socket.InputStream.WriteAsync() failed!");
            }

            NGLog.Logger().Debug(String.Format("BluetoothTransport:Write() -> Wrote {0} bytes: [{1}]", buffer.Length, this.EscapeBuffer(buffer)));
        }

        public async Task<Byte[]> WriteAndWaitForResponse(Byte[] buffer, int length, int outLength, int timeout)
        {
            byte[] outBuffer = new byte[outLength];
            // As in Read(length, timeout), the received count is dropped and outBuffer is returned
            // whole.
            await this.WriteAndWaitForResponse(buffer, length, outBuffer, outLength, timeout);

            return outBuffer;
        }

        public async Task<int> WriteAndWaitForResponse(Byte[] buffer, int length, Byte[] outBuffer, int outLength, int timeout)
        {
            try
            {
                // The write is synchronous, so the timeout only bounds the read of the reply that
                // follows.
                this.Socket.OutputStream.Write(buffer, 0, length);
            }
            catch (IOException e)
            {
                NGLog.Logger().Error(e, "BluetoothTransport:Write of " + length + " byte(s) failed");
                throw new TransportException(TransportException.FailureReason.CommunicationFailed, "Socket.InputStream.Write() failed!");
            }

            NGLog.Logger().Debug(String.Format("BluetoothTransport:Write() -> Wrote {0} bytes: [{1}]", buffer.Length, this.EscapeBuffer(buffer)));

            return await this.Read(outBuffer, outLength, timeout);
        }

        #endregion

        #region "Private"

        BluetoothSocket CreateSocket()
        {
            // Checks run in the order adapter present, adapter enabled, device found. Each fails
            // with its own FailureReason before any socket exists.
            BluetoothAdapter adapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;

            if (adapter == null)
            {
                throw new TransportException(TransportException.FailureReason.NoBTAdapterFound, "No Bluetooth adapter found!");
            }

            if (!adapter.IsEnabled)
            {
                throw new TransportException(TransportException.FailureReason.BTNotEnabled, "Please turn on Bluetooth on the device!");
            }

            BluetoothDevice device = adapter.GetRemoteDevice(this.BTAddress);

            if (device == null)
            {
                throw new TransportException(TransportException.FailureReason.DeviceNotFound, BTAddress);
            }

            try
            {
                if (!String.IsNullOrEmpty(this.PIN))
                {
                    // The PIN is passed as its UTF-8 bytes. Any exception from SetPin, not only a
                    // Java I/O error, becomes CommunicationFailed.
                    device.SetPin(System.Text.Encoding.UTF8.GetBytes(this.PIN));
                }
            }
            catch (System.Exception e)
            {
                NGLog.Logger().Error(e, "Failed to set PIN for Bluetooth communication");
                throw new TransportException(TransportException.FailureReason.CommunicationFailed, "Failed to set PIN for Bluetooth communication");
            }

            try
            {
                // The socket is created here but not connected; Connect opens it afterwards.
                return device.CreateInsecureRfcommSocketToServiceRecord(UUID.FromString(this.UU_ID));
            }
            catch (IOException e)
            {
                NGLog.Logger().Error(e, "BluetoothTransport:CreateSocket() failed");
                throw new TransportException(TransportException.FailureReason.CommunicationFailed, "CreateInsecureRfcommSocketToServiceRecord failed!");
            }
        }

        string EscapeBuffer(Byte[] buf)
        {
            StringBuilder sb = new StringBuilder(4096);

            foreach (Byte ch in buf)
            {
                // Bytes 0x20 to 0xFE are appended as characters. Control bytes and 0xFF become a
                // lowercase, unpadded hex tag, so the bytes 0x41 0x0A 0xFF print as A[0xa][0xff].
                if (ch > 0x1F && ch < 255)
                {
                    sb.Append((char)ch);
                }
                else
                {
                    sb.AppendFormat("[0x{0:x}]", ch);
                }
            }
            return sb.ToString();
        }

        #endregion
    }
}
