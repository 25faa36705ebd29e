using System;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.HardwareAbstraction
{
    /// <summary>
    /// The app's one barcode scanner. The platform subclass picks the engine for the device in
    /// CreateInstance; the scanner relays the engine's barcodes and trigger presses to its own
    /// subscribers, and keeps the engine enabled while anyone listens for barcodes.
    /// </summary>
    public abstract class LNGBarcodeScanner
    {
        private IBarcodeEngine engine;

        private EventHandler<LNGBarcodeAvailableEventArgs> onBarcode;

        public static LNGBarcodeScanner Instance { get; protected set; }

        /// <summary>
        /// Barcodes read by the engine. The first subscriber enables the engine and the last one
        /// to leave disables it.
        /// </summary>
        public event EventHandler<LNGBarcodeAvailableEventArgs> OnBarcode
        {
            add
            {
                bool first = onBarcode == null;
                onBarcode += value;
                if (first && onBarcode != null)
                {
                    Engine.Enable();
                }
            }
            remove
            {
                bool hadSubscribers = onBarcode != null;
                onBarcode -= value;
                if (hadSubscribers && onBarcode == null)
                {
                    Engine.Disable();
                }
            }
        }

        /// <summary>
        /// The device's hardware scan button was pressed.
        /// </summary>
        public event EventHandler OnDeviceHardwareButton;

        public bool IsScanning
        {
            get { return Engine.IsScanning; }
        }

        public bool HasUI
        {
            get { return Engine.HasUI; }
        }

        public abstract void CreateInstance(string deviceManufacturer, string deviceModel);

        /// <summary>
        /// Takes the engine for this device, starts and configures it, and relays its events.
        /// </summary>
        protected void Initialize(IBarcodeEngine barcodeEngine, string deviceManufacturer = null)
        {
            if (engine != null)
            {
                engine.OnBarcode -= Engine_OnBarcode;
                engine.OnDeviceHardwareButton -= Engine_OnDeviceHardwareButton;
            }

            engine = barcodeEngine;
            NGLog.Logger().Information("Barcode engine {Engine} set up for {Manufacturer}", engine.GetType().Name, deviceManufacturer);

            engine.OnBarcode += Engine_OnBarcode;
            engine.OnDeviceHardwareButton += Engine_OnDeviceHardwareButton;
            engine.Initialize();
            engine.Configure();

            if (onBarcode != null)
            {
                engine.Enable();
            }
        }

        public void Scan()
        {
            Engine.Scan();
        }

        /// <summary>
        /// Takes up scanning again after a barcode has been processed.
        /// </summary>
        public void Continue()
        {
            Engine.Continue();
        }

        public void ShutDown()
        {
            Engine.ShutDown();
        }

        private IBarcodeEngine Engine
        {
            get
            {
                if (engine == null)
                {
                    throw new LNGBarcodeScannerException("The barcode scanner has no engine; CreateInstance has not set one up.");
                }
                return engine;
            }
        }

        private void Engine_OnBarcode(object sender, LNGBarcodeAvailableEventArgs e)
        {
            onBarcode?.Invoke(this, e);
        }

        private void Engine_OnDeviceHardwareButton(object sender, EventArgs e)
        {
            OnDeviceHardwareButton?.Invoke(this, e);
        }
    }
}
