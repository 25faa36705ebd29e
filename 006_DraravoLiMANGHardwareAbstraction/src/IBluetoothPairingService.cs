/*
 * Contract for a Bluetooth pairing service that reports its status through an event and is started
 * with string parameters, then stopped.
 */
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.HardwareAbstraction
{
    public interface IBluetoothPairingService
    {
        bool IsSupported
        {
            get;
        }

        event EventHandler<BluetoothPairingServiceStatusEventArgs> OnStatus;

        /// <summary>
        /// The interface puts no limits on which keys additionalParams may carry.
        /// </summary>
        void Start(Dictionary<String, String> additionalParams);

        void Stop();
    }
}
