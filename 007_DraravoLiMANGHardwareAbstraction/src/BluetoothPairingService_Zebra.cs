/*
 * Pairs a Bluetooth device through the Zebra EMDK scan-and-pair engine and reports progress as
 * OnStatus events. Start reads optional settings, configures the engine obtained from the shared
 * ZebraEMDKManager and starts pairing. Only when that call reports Success does it attach the
 * status handler, which maps engine states to service statuses. Failures of the call itself, and
 * any exception, are reported at once as error statuses instead of being thrown. Stop detaches the
 * handler and releases the engine back to the manager.
 */
using Symbol.XamarinEMDK.ScanAndPair;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    public class BluetoothPairingService_Zebra : IBluetoothPairingService
    {
        public event EventHandler<BluetoothPairingServiceStatusEventArgs> OnStatus;

        public bool IsSupported => true;

        public void Start(Dictionary<string, string> additionalParams)
        {
            // Defaults apply per key. Each lookup is wrapped separately, so a missing key or a
            // null dictionary keeps a fixed default PIN, an empty MAC and no always-scan.
            // ALWAYS_SCAN is on only for the exact string "TRUE"; "true" leaves it off.
            string pin = "0000";
            string mac = string.Empty;
            bool always_scan = false;

            try { pin = additionalParams["PIN"]; } catch { /* Do not care for exception */ }
            try { mac = additionalParams["MAC"]; } catch { /* Do not care for exception */ }
            try { always_scan = additionalParams["ALWAYS_SCAN"] == "TRUE"; } catch { /* Do not care for exception */ }

            try
            {
                var scanAndPairMgr = ZebraEMDKManager.Instance.GetScanAndPairEngine();
                scanAndPairMgr.Config.NotificationType = ScanAndPairConfig.NotificationTypes.Beeper;
                scanAndPairMgr.Config.AlwaysScan = (Java.Lang.Boolean)always_scan;

                // Scan settings are applied only in always-scan mode, where the hardware trigger
                // is used and the scanned data is read as a MAC address.
                if (always_scan)
                {
                    scanAndPairMgr.Config.ScanInfo.ScanTimeout = 5000;
                    scanAndPairMgr.Config.ScanInfo.TriggerType = ScanAndPairConfig.TriggerType.Hard;
                    scanAndPairMgr.Config.ScanInfo.ScanDataType = ScanAndPairConfig.ScanDataType.MacAddress;
                }

                scanAndPairMgr.Config.BluetoothInfo.MacAddress = mac;

                var result = scanAndPairMgr.ScanAndPair(pin);
                if (result.Equals(ScanAndPairResults.Success))
                {
                    // Each successful Start adds one subscription and each Stop removes one, so
                    // two Starts without a Stop deliver every engine status twice.
                    scanAndPairMgr.StatusEvent += scanAndPairMgr_StatusEvent;
                }
                else if (result.Equals(ScanAndPairResults.BluetoothNotEnabled))
                {
                    InformStatusSubscribers(BluetoothPairingService.Status.LNG_BT_PAIRING_SERVICE_STATUS_BLUETOOTH_NOT_ENABLED);
                }
                else
                {
                    InformStatusSubscribers(BluetoothPairingService.Status.LNG_BT_PAIRING_SERVICE_STATUS_ERROR, "Zebra EMDK ScanAndPair() call failure! Result [" + result.ToString() + "]");
                }
            }
            catch (Exception ex)
            {
                InformStatusSubscribers(BluetoothPairingService.Status.LNG_BT_PAIRING_SERVICE_STATUS_ERROR, "Exception while ScanAndPair process!", ex);
            }
        }

        public void Stop()
        {
            var scanAndPairMgr = ZebraEMDKManager.Instance.GetScanAndPairEngine();

            scanAndPairMgr.StatusEvent -= scanAndPairMgr_StatusEvent;
            ZebraEMDKManager.Instance.ReleaseScanAndPairEngine();
        }

        private void scanAndPairMgr_StatusEvent(object sender, ScanAndPairManager.StatusEventArgs e)
        {
            // Matches on the upper-cased state name, so the comparison ignores the enum's casing;
            // PAIRED and UNPAIRED report the MAC currently set in the engine config.
            switch (e.P0.State.ToString().ToUpper())
            {
                case "WAITING":
                    InformStatusSubscribers(BluetoothPairingService.Status.LNG_BT_PAIRING_SERVICE_STATUS_WAITING);
                    break;
                case "SCANNING":
                    InformStatusSubscribers(BluetoothPairingService.Status.LNG_BT_PAIRING_SERVICE_STATUS_SCANNING);
                    break;
                case "DISCOVERING":
                    InformStatusSubscribers(BluetoothPairingService.Status.LNG_BT_PAIRING_SERVICE_STATUS_DISCOVERING);
                    break;
                case "PAIRED":
                    InformStatusSubscribers(BluetoothPairingService.Status.LNG_BT_PAIRING_SERVICE_STATUS_PAIRED, ZebraEMDKManager.Instance.GetScanAndPairEngine().Config.BluetoothInfo.MacAddress);
                    break;
                case "UNPAIRED":
                    InformStatusSubscribers(BluetoothPairingService.Status.LNG_BT_PAIRING_SERVICE_STATUS_UNPAIRED, ZebraEMDKManager.Instance.GetScanAndPairEngine().Config.BluetoothInfo.MacAddress);
                    break;
                default:
                    // An unrecognised state whose result is DeviceAlreadyPaired counts as paired.
                    // Any other becomes an error whose message is the state name, a colon and the
                    // result text.
                    if (e.P0.Result.Equals(ScanAndPairResults.DeviceAlreadyPaired))
                    {
                        InformStatusSubscribers(BluetoothPairingService.Status.LNG_BT_PAIRING_SERVICE_STATUS_PAIRED, ZebraEMDKManager.Instance.GetScanAndPairEngine().Config.BluetoothInfo.MacAddress);
                    }
                    else
                    {
                        InformStatusSubscribers(BluetoothPairingService.Status.LNG_BT_PAIRING_SERVICE_STATUS_ERROR, e.P0.State.ToString() + ": " + e.P0.Result?.ToString());
                    }
                    break;
            }
        }

        private void InformStatusSubscribers(BluetoothPairingService.Status status, string message = "", Exception ex = null)
        {
            OnStatus?.Invoke(this, new BluetoothPairingServiceStatusEventArgs(status, message, ex));
        }
    }
}
