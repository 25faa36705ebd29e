// Stand-in for Zebra DataWedge, the scanning service of the Zebra device: it takes the app's
// DataWedge API intents (a profile's intent output: its action and delivery; the scanner input
// plug-in enabled or disabled) and, when the device scans, sends the scanned data the way the
// profile says, as a broadcast with DataWedge's extras.
using Android.Content;
using Android.OS;

namespace Com.Symbol.Datawedge
{
    public sealed partial class DataWedgeService : BroadcastReceiver
    {
        /// <summary>The action of DataWedge's API intents.</summary>
        public const string ApiAction = "com.symbol.datawedge.api.ACTION";

        public static DataWedgeService Instance { get; } = new DataWedgeService();

        private string outputAction;
        private bool scannerEnabled = true;

        public override void OnReceive(Context context, Intent intent)
        {
            var config = intent.Extras.GetBundle("com.symbol.datawedge.api.SET_CONFIG");
            var plugin = config?.GetBundle("PLUGIN_CONFIG");
            if (plugin?.GetString("PLUGIN_NAME") == "INTENT")
            {
                var parameters = plugin.GetBundle("PARAM_LIST");
                if (parameters?.GetString("intent_output_enabled") == "true")
                {
                    outputAction = parameters.GetString("intent_action");
                }
            }

            switch (intent.GetStringExtra("com.symbol.datawedge.api.SCANNER_INPUT_PLUGIN"))
            {
                case "ENABLE_PLUGIN": scannerEnabled = true; break;
                case "DISABLE_PLUGIN": scannerEnabled = false; break;
            }
        }

        /// <summary>A scan of the barcode (read as Code 128); false when no profile sends scans or the scanner is off.</summary>
        public bool Scan(string barcode)
        {
            if (outputAction == null || !scannerEnabled)
            {
                return false;
            }

            var intent = new Intent(outputAction);
            intent.PutExtra("com.symbol.datawedge.source", "scanner");
            intent.PutExtra("com.symbol.datawedge.data_string", barcode);
            intent.PutExtra("com.symbol.datawedge.label_type", "LABEL-TYPE-CODE128");
            Android.App.ActivityThread.SendBroadcast(intent);
            return true;
        }
    }
}
