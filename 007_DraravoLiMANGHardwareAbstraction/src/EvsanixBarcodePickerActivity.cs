using Android.App;
using Android.OS;
using DraveLix.Android;
using DraveLix.Android.Recognition;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    /// <summary>
    /// Full-screen camera picker that BarcodeEngine_Evsanix opens for one scan. It closes on the
    /// first recognized codes, or when the user goes back, and hands the result to the engine.
    /// </summary>
    [Activity(Label = "Barcode", Theme = "@android:style/Theme.NoTitleBar.Fullscreen")]
    public class EvsanixBarcodePickerActivity : Activity
    {
        private BarcodePicker picker;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The symbologies of the app's cylinder, material and document codes, as the Zebra
            // engines read them.
            var settings = ScanSettings.Create();
            settings.SetSymbologyEnabled(Barcode.SymbologyEan13, true);
            settings.SetSymbologyEnabled(Barcode.SymbologyEan8, true);
            settings.SetSymbologyEnabled(Barcode.SymbologyCode128, true);
            settings.SetSymbologyEnabled(Barcode.SymbologyInterleaved2Of5, true);

            picker = new BarcodePicker(this, settings);
            picker.Scan += Picker_Scan;
            SetContentView(picker);
        }

        protected override void OnResume()
        {
            base.OnResume();
            picker.StartScanning();
        }

        protected override void OnPause()
        {
            picker.StopScanning();
            base.OnPause();
        }

        public override void OnBackPressed()
        {
            BarcodeEngine_Evsanix.Current?.ScanFinished(null);
            base.OnBackPressed();
            Finish();
        }

        /// <summary>
        /// Runs on the picker's thread: the session is stopped there, the result is handed on on
        /// the UI thread.
        /// </summary>
        private void Picker_Scan(object sender, ScanEventArgs e)
        {
            var codes = new List<Barcode>(e.P0.NewlyRecognizedCodes);
            e.P0.StopScanning();

            RunOnUiThread(() =>
            {
                BarcodeEngine_Evsanix.Current?.ScanFinished(codes);
                Finish();
            });
        }
    }
}
