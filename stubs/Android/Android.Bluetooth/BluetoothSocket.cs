// Stand-in for the Android host (Mono.Android): an RFCOMM link to a remote device. No device is
// here: what the device would receive is appended to bluetooth/<address>.bin under the device
// folder (env LIMANG_DEVICE_DIR, default ./device), and nothing ever comes back.
using System;
using System.IO;

namespace Android.Bluetooth
{
    public sealed partial class BluetoothSocket : Java.Lang.Object
    {
        internal BluetoothSocket(BluetoothDevice device)
        {
            RemoteDevice = device;
        }

        public BluetoothDevice RemoteDevice { get; }

        public bool IsConnected { get; private set; }

        public Stream InputStream { get; private set; }

        public Stream OutputStream { get; private set; }

        public void Connect()
        {
            var folder = Path.Combine(Environment.GetEnvironmentVariable("LIMANG_DEVICE_DIR") ?? "device", "bluetooth");
            Directory.CreateDirectory(folder);
            OutputStream = new FileStream(Path.Combine(folder, RemoteDevice.Address.Replace(':', '-') + ".bin"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            InputStream = new Android.Runtime.InputStreamInvoker(new Java.IO.InputStream());
            IsConnected = true;
        }

        public void Close()
        {
            OutputStream?.Dispose();
            InputStream?.Dispose();
            IsConnected = false;
        }

        public override void Dispose()
        {
            Close();
        }
    }
}
