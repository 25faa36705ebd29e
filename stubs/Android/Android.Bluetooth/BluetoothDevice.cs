// Stand-in for the Android host (Mono.Android): a remote Bluetooth device known by its address.
using Java.Util;

namespace Android.Bluetooth
{
    public sealed partial class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(string address)
        {
            Address = address;
        }

        public string Address { get; }

        public bool SetPin(byte[] pin)
        {
            return true;
        }

        public BluetoothSocket CreateInsecureRfcommSocketToServiceRecord(UUID uuid)
        {
            return new BluetoothSocket(this);
        }
    }
}
