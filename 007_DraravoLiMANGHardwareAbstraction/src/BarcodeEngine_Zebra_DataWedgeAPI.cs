/*
 * Drives a Zebra scanner through DataWedge broadcast intents instead of a direct scanner SDK.
 * Configure must run first: it creates the DataWedgesApi helper, sends the profile setup and
 * leaves the scanner disabled, and Enable and Disable both dereference that helper. Enable
 * registers the shared receiver for the profile's output action and turns the scanner plugin on.
 * Each decoded scan then arrives through the receiver, is read from the intent extras and is
 * re-raised as OnBarcode. Disable undoes those steps in reverse order.
 */
using System;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    class BarcodeEngine_Zebra_DataWedgeAPI : IBarcodeEngine
    {
        /// <summary>
        /// One receiver object lives for the engine's lifetime, so the instance unregistered in
        /// Disable is the same one registered in Enable.
        /// </summary>
        private LNGBroadcastReceiver broadCastReceiver = new LNGBroadcastReceiver();

        private bool scanning = false;
        private bool enabled = false;

        public BarcodeEngine_Zebra_DataWedgeAPI()
        {
        }

        public bool IsScanning => false;

        public bool HasUI => false;

        public event EventHandler<LNGBarcodeAvailableEventArgs> OnBarcode;
        public event EventHandler OnDeviceHardwareButton;

        private DataWedgesApi dataWedgeApi;

        public void Configure()
        {
            dataWedgeApi = new DataWedgesApi();
            dataWedgeApi.CreateProfile();
            dataWedgeApi.DisableScanner();
        }
        public void Continue()
        {
        }

        public void Disable()
        {
            // Disabling clears any flagged scan; the enabled flag keeps register and
            // unregister paired once each.
            if (enabled)
            {
                enabled = false;
                scanning = false;
                Android.App.Application.Context.UnregisterReceiver(broadCastReceiver);
                broadCastReceiver.OnBroadCastRecive -= BroadCastReceiver_OnBroadCastRecive;
                dataWedgeApi.DisableScanner();
            }
        }
        public void Enable()
        {
            if (!enabled)
            {
                enabled = true;
                // The filter action must match the intent_action that DataWedgesApi.CreateProfile
                // writes into the profile, otherwise scan results never reach this receiver.
                Android.App.Application.Context.RegisterReceiver(broadCastReceiver, new Android.Content.IntentFilter("com.limang.datawedge.xamarin.ACTION"));
                broadCastReceiver.OnBroadCastRecive += BroadCastReceiver_OnBroadCastRecive;
                dataWedgeApi.EnableScanner();
            }
        }

        public void Initialize()
        {
        }

        public void Scan()
        {
            if (!scanning)
            {
                scanning = true;
            }
        }

        public void ShutDown()
        {
        }

        /// <summary>
        /// Raises OnBarcode when a handler is subscribed; a scan with no subscriber is dropped.
        /// </summary>
        private void BroadCastReceiver_OnBroadCastRecive(object sender, EventArgs e)
        {
            // Expects the receiver to pass LNGExtendedEventArgs carrying the Intent in Data; any
            // other argument type leaves a null here, and the next lines throw.
            var extendedEventArgs = e as LNGExtendedEventArgs;
            var intent = extendedEventArgs.Data as Android.Content.Intent;

            string decodedsource = intent.GetStringExtra("com.symbol.datawedge.source");
            string decodedData = intent.GetStringExtra("com.symbol.datawedge.data_string");
            string decoded_label_type = intent.GetStringExtra("com.symbol.datawedge.label_type");

            OnBarcode?.Invoke(this, new LNGBarcodeAvailableEventArgs(new LNGBarcode(decodedData, TranslateZebraBarcodeSymbology(decoded_label_type))));
        }

        /// <summary>
        /// Exact, case-sensitive match on the DataWedge label type: "LABEL-TYPE-CODE128" gives
        /// BC_Code128, while null or any unlisted string gives BC_UNKNOWN.
        /// </summary>
        private BarcodeSymbology TranslateZebraBarcodeSymbology(string labelType)
        {
            if (labelType == "LABEL-TYPE-EAN13") return BarcodeSymbology.BC_Ean13;
            else if (labelType == "LABEL-TYPE-EAN8") return BarcodeSymbology.BC_Ean8;
            else if (labelType == "LABEL-TYPE-CODE128") return BarcodeSymbology.BC_Code128;
            else if (labelType == "LABEL-TYPE-I2OF5") return BarcodeSymbology.BC_Interleaved2Of5;
            else return BarcodeSymbology.BC_UNKNOWN;
        }

    }
}
