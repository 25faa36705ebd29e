using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.HardwareAbstraction
{
    /// <summary>
    /// Pairing service for devices without a scan-and-pair engine: it is not supported there, so
    /// Start reports an error status instead of pairing.
    /// </summary>
    public class BluetoothPairingService : IBluetoothPairingService
    {
        public enum Status
        {
            LNG_BT_PAIRING_SERVICE_STATUS_WAITING,
            LNG_BT_PAIRING_SERVICE_STATUS_SCANNING,
            LNG_BT_PAIRING_SERVICE_STATUS_DISCOVERING,
            LNG_BT_PAIRING_SERVICE_STATUS_PAIRED,
            LNG_BT_PAIRING_SERVICE_STATUS_UNPAIRED,
            LNG_BT_PAIRING_SERVICE_STATUS_BLUETOOTH_NOT_ENABLED,
            LNG_BT_PAIRING_SERVICE_STATUS_ERROR
        }

        public event EventHandler<BluetoothPairingServiceStatusEventArgs> OnStatus;

        public bool IsSupported => false;

        public void Start(Dictionary<String, String> additionalParams)
        {
            OnStatus?.Invoke(this, new BluetoothPairingServiceStatusEventArgs(Status.LNG_BT_PAIRING_SERVICE_STATUS_ERROR,
                                                                              "Bluetooth pairing is not supported on this device!", null));
        }

        public void Stop()
        {
        }
    }
}
