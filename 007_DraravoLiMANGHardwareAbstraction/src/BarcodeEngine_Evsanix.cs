using Android.App;
using Android.Content;
using DraveLix.Android.Recognition;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    /// <summary>
    /// Camera barcode engine over the Evsanix (DraveLix) BarcodePicker, for devices without a
    /// scanner of their own. Scan opens the picker screen; the codes it recognizes are reported
    /// through OnBarcode when the screen closes.
    /// </summary>
    public class BarcodeEngine_Evsanix : IBarcodeEngine
    {
        private bool scanning = false;
        private bool enabled = false;

        public event EventHandler<LNGBarcodeAvailableEventArgs> OnBarcode;
        public event EventHandler OnDeviceHardwareButton;

        /// <summary>
        /// The engine the picker screen reports to.
        /// </summary>
        internal static BarcodeEngine_Evsanix Current { get; private set; }

        /// <summary>
        /// True while the picker screen is open, so the calling screen keeps its subscription when
        /// it is paused behind it.
        /// </summary>
        public bool IsScanning => scanning;

        public bool HasUI => true;

        public void Initialize()
        {
            Current = this;
        }

        public void Configure()
        {
        }

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            enabled = false;
        }

        /// <summary>
        /// Opens the picker screen once; a second call while it is open does nothing.
        /// </summary>
        public void Scan()
        {
            if (enabled && !scanning)
            {
                scanning = true;
                var intent = new Intent(Application.Context, typeof(EvsanixBarcodePickerActivity));
                intent.AddFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
            }
        }

        /// <summary>
        /// The picker screen closes after each scan, so there is nothing to take up again.
        /// </summary>
        public void Continue()
        {
        }

        public void ShutDown()
        {
            Disable();
        }

        /// <summary>
        /// Called by the picker screen when it closes: with the recognized codes, or with null
        /// when the user left it without scanning.
        /// </summary>
        internal void ScanFinished(IList<Barcode> codes)
        {
            scanning = false;

            if (codes != null)
            {
                foreach (var code in codes)
                {
                    OnBarcode?.Invoke(this, new LNGBarcodeAvailableEventArgs(new LNGBarcode(code.Data, TranslateEvsanixBarcodeSymbology(code.Symbology))));
                }
            }
        }

        /// <summary>
        /// The four symbologies the picker is set up for are named; any other becomes BC_UNKNOWN.
        /// </summary>
        private BarcodeSymbology TranslateEvsanixBarcodeSymbology(int symbology)
        {
            if (symbology == Barcode.SymbologyEan13) return BarcodeSymbology.BC_Ean13;
            else if (symbology == Barcode.SymbologyEan8) return BarcodeSymbology.BC_Ean8;
            else if (symbology == Barcode.SymbologyCode128) return BarcodeSymbology.BC_Code128;
            else if (symbology == Barcode.SymbologyInterleaved2Of5) return BarcodeSymbology.BC_Interleaved2Of5;
            else return BarcodeSymbology.BC_UNKNOWN;
        }
    }
}
