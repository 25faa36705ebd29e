/*
 * Registers this scanner as the shared instance and picks its barcode engine by the exact
 * manufacturer string and, for Zebra devices, by the Android API level.
 */
using Android.OS;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    public class LNGBarcodeScannerDroid : LNGBarcodeScanner
    {
        public override void CreateInstance(string conctere_device_manufacturer, string concrete_device_model)
        {
            Instance = this;

            if (conctere_device_manufacturer == "Zebra Technologies")
            {
                // API level 26 or higher uses the DataWedge intent engine; level 25, for example,
                // falls back to BarcodeEngine_Zebra, which also receives the manufacturer.
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    this.Initialize(new BarcodeEngine_Zebra_DataWedgeAPI());
                }
                else
                {
                    this.Initialize(new BarcodeEngine_Zebra(), conctere_device_manufacturer);
                }
            }
            else if (conctere_device_manufacturer == "Pepperl+Fuchs GmbH")
            {
                this.Initialize(new BarcodeEngine_ECOM());
            }
            else
            {
                // Any manufacturer not matched above falls back to the Evsanix engine.
                this.Initialize(new BarcodeEngine_Evsanix());
            }
        }
    }
}
