using System;

namespace Draravo.LiMA_NG.HardwareAbstraction
{
    /// <summary>
    /// Progress of a Bluetooth pairing: the status reached, a message (the paired MAC address, or
    /// what went wrong) and the exception behind an error, if any.
    /// </summary>
    public class BluetoothPairingServiceStatusEventArgs : EventArgs
    {
        public BluetoothPairingServiceStatusEventArgs(BluetoothPairingService.Status status, string message, Exception exception)
        {
            Status = status;
            Message = message;
            Exception = exception;
        }

        public BluetoothPairingService.Status Status { get; private set; }

        public string Message { get; private set; }

        public Exception Exception { get; private set; }
    }
}
