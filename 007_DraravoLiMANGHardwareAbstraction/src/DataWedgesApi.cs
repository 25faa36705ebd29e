/*
 * Configures Zebra DataWedge entirely by sending broadcast intents to its API action, without
 * waiting for any reply. CreateProfile creates one named profile and ties it to every activity of
 * this package. It enables barcode input on all scanners, routes decoded data out as intents with
 * the action the barcode engine listens for, and switches keystroke output off. EnableScanner and
 * DisableScanner then toggle the scanner input plugin at runtime.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    public class DataWedgesApi
    {
        /// <summary>
        /// The same name goes into CREATE_PROFILE and every SET_CONFIG, which is what makes the
        /// later configuration land on the created profile.
        /// </summary>
        private static readonly String PROFILE_NAME = "LNGDataWedgesAPIProfile";

        private static readonly String ACTION_DATAWEDGE = "com.symbol.datawedge.api.ACTION";
        
        private static readonly String EXTRA_CREATE_PROFILE = "com.symbol.datawedge.api.CREATE_PROFILE"; // Create a profile.
        private static readonly String EXTRA_SET_CONFIG = "com.symbol.datawedge.api.SET_CONFIG";

        public void CreateProfile()
        {
            //  Create profile
            SendDataWedgeIntentWithExtra(ACTION_DATAWEDGE, EXTRA_CREATE_PROFILE, PROFILE_NAME);

            //  Now configure that created profile to apply to our application 
            Bundle profileConfig = new Bundle();
            profileConfig.PutString("PROFILE_NAME", PROFILE_NAME);
            profileConfig.PutString("PROFILE_ENABLED", "true"); // Seems these are all strings
            // UPDATE changes the profile created by the broadcast just sent.
            profileConfig.PutString("CONFIG_MODE", "UPDATE");

            Bundle barcodeConfig = new Bundle();
            barcodeConfig.PutString("PLUGIN_NAME", "BARCODE");
            barcodeConfig.PutString("RESET_CONFIG", "false"); //  This is the default but never hurts to specify

            Bundle barcodeProps = new Bundle();
            barcodeProps.PutString("configure_all_scanners", "true");
            barcodeProps.PutString("scanner_input_enabled", "true");
            barcodeConfig.PutBundle("PARAM_LIST", barcodeProps);
            profileConfig.PutBundle("PLUGIN_CONFIG", barcodeConfig);

            Bundle appConfig = new Bundle();
            appConfig.PutString("PACKAGE_NAME", Application.Context.PackageName); //  Associate the profile with this app
            // The single "*" entry applies the profile to all activities of this package.
            appConfig.PutStringArray("ACTIVITY_LIST", new string[] { "*" });
            profileConfig.PutParcelableArray("APP_LIST", new Bundle[] { appConfig });
            SendDataWedgeIntentWithExtra(ACTION_DATAWEDGE, EXTRA_SET_CONFIG, profileConfig);

            //  You can only configure one plugin at a time, in this version, so we send the command again
            //  Configure intent output for captured data to be sent to this application
            profileConfig.Remove("PLUGIN_CONFIG");

            Bundle intentConfig = new Bundle();
            intentConfig.PutString("PLUGIN_NAME", "INTENT");
            intentConfig.PutString("RESET_CONFIG", "true");
            Bundle intentProps = new Bundle();
            intentProps.PutString("intent_output_enabled", "true");
            // Must equal the IntentFilter action registered in
            // BarcodeEngine_Zebra_DataWedgeAPI.Enable, so change both together.
            intentProps.PutString("intent_action", "com.limang.datawedge.xamarin.ACTION");
            intentProps.PutString("intent_delivery", "2");
            intentConfig.PutBundle("PARAM_LIST", intentProps);

            profileConfig.PutBundle("PLUGIN_CONFIG", intentConfig);
            SendDataWedgeIntentWithExtra(ACTION_DATAWEDGE, EXTRA_SET_CONFIG, profileConfig);

            //  Disable keystroke output
            profileConfig.Remove("PLUGIN_CONFIG");

            Bundle keystrokeConfig = new Bundle();
            keystrokeConfig.PutString("PLUGIN_NAME", "KEYSTROKE");
            keystrokeConfig.PutString("RESET_CONFIG", "true");
            Bundle keystrokeProps = new Bundle();
            // With keystroke output off, decoded data reaches the app only through the intent
            // output configured above.
            keystrokeProps.PutString("keystroke_output_enabled", "false");
            keystrokeConfig.PutBundle("PARAM_LIST", keystrokeProps);
            profileConfig.PutBundle("PLUGIN_CONFIG", keystrokeConfig);
            SendDataWedgeIntentWithExtra(ACTION_DATAWEDGE, EXTRA_SET_CONFIG, profileConfig);
        }

        /// <summary>
        /// Both overloads build one intent per call and hand it to SendBroadcast, so nothing
        /// confirms that DataWedge received or applied the command; this overload carries a string
        /// extra.
        /// </summary>
        void SendDataWedgeIntentWithExtra(String action, String extraKey, String extraValue)
        {
            Intent dwIntent = new Intent();
            dwIntent.SetAction(action);
            dwIntent.PutExtra(extraKey, extraValue);
            Application.Context.SendBroadcast(dwIntent);
        }

        /// <summary>
        /// Same as above but with a Bundle extra, used for the SET_CONFIG payloads.
        /// </summary>
        void SendDataWedgeIntentWithExtra(String action, String extraKey, Bundle extras)
        {
            Intent dwIntent = new Intent();
            dwIntent.SetAction(action);
            dwIntent.PutExtra(extraKey, extras);
            Application.Context.SendBroadcast(dwIntent);
        }

        /// <summary>
        /// SEND_RESULT "false" asks DataWedge for no result, so COMMAND_IDENTIFIER only tags the
        /// command; DisableScanner below differs only in DISABLE_PLUGIN and its identifier.
        /// </summary>
        internal void EnableScanner()
        {
            Intent dwIntent = new Intent();
            dwIntent.SetAction(ACTION_DATAWEDGE);
            dwIntent.PutExtra("com.symbol.datawedge.api.SCANNER_INPUT_PLUGIN", "ENABLE_PLUGIN");
            dwIntent.PutExtra("SEND_RESULT", "false");
            dwIntent.PutExtra("COMMAND_IDENTIFIER", "MY_ENABLE_SCANNER");
            Application.Context.SendBroadcast(dwIntent);
        }

        internal void DisableScanner()
        {
            Intent dwIntent = new Intent();
            dwIntent.SetAction(ACTION_DATAWEDGE);
            dwIntent.PutExtra("com.symbol.datawedge.api.SCANNER_INPUT_PLUGIN", "DISABLE_PLUGIN");
            dwIntent.PutExtra("SEND_RESULT", "false");
            dwIntent.PutExtra("COMMAND_IDENTIFIER", "MY_DISABLE_SCANNER");
            Application.Context.SendBroadcast(dwIntent);
        }
    }
}
