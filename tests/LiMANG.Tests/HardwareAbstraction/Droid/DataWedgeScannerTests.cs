using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.HardwareAbstraction.Droid;
using Xunit;

namespace LiMANG.Tests.HardwareAbstraction.Droid
{
    [Collection("Android host")]
    public class DataWedgeScannerTests
    {
        // Stands in for the host's side of the broadcast: it keeps what the app registers.
        private class HostContext : ContextWrapper
        {
            public BroadcastReceiver Receiver;
            public IntentFilter Filter;
            public override Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { Receiver = receiver; Filter = filter; return null; }
            public override void UnregisterReceiver(BroadcastReceiver receiver) { Receiver = null; }
        }

        // On the Zebra device DataWedge delivers each scan as a broadcast intent; the screen that
        // listens on the app's scanner gets it as a barcode with its symbology.
        [Fact]
        public void ADataWedgeScanIntentComesOutOfTheScannerAsBarcode()
        {
            var host = new HostContext();
            Application.Context = host;
            new LNGBarcodeScannerDroid().CreateInstance(Build.Manufacturer, Build.Device);
            var received = new List<LNGBarcodeAvailableEventArgs>();
            LNGBarcodeScanner.Instance.OnBarcode += (sender, e) => received.Add(e);

            var scan = new Intent(host.Filter.Action);
            scan.PutExtra("com.symbol.datawedge.source", "scanner");
            scan.PutExtra("com.symbol.datawedge.data_string", "4006381333931");
            scan.PutExtra("com.symbol.datawedge.label_type", "LABEL-TYPE-EAN13");
            host.Receiver.OnReceive(host, scan);
            scan.PutExtra("com.symbol.datawedge.label_type", "LABEL-TYPE-QRCODE");
            host.Receiver.OnReceive(host, scan);

            Assert.Equal("com.limang.datawedge.xamarin.ACTION", host.Filter.Action);
            Assert.Equal(2, received.Count);
            Assert.Equal("4006381333931", received[0].Barcode.Content);
            Assert.Equal(BarcodeSymbology.BC_Ean13, received[0].Barcode.Symbology);
            Assert.Equal(BarcodeSymbology.BC_UNKNOWN, received[1].Barcode.Symbology);
        }
    }
}
