// Stand-in for Symbol EMDK: a device that is not here.
namespace Symbol.XamarinEMDK.ScanAndPair
{
    public partial class ScanAndPairConfig : Java.Lang.Object
    {
        public enum NotificationTypes
        {
            Beeper,
            Vibrator
        }

        public enum TriggerType
        {
            Hard,
            Soft
        }

        public enum ScanDataType
        {
            MacAddress,
            DeviceName,
            Unspecified
        }

        public partial class ScanInfoParams : Java.Lang.Object
        {
            public virtual int ScanTimeout { get; set; }

            public virtual ScanAndPairConfig.TriggerType TriggerType { get; set; }

            public virtual ScanAndPairConfig.ScanDataType ScanDataType { get; set; }
        }

        public partial class BluetoothInfoParams : Java.Lang.Object
        {
            public virtual string MacAddress { get; set; }
        }

        public virtual NotificationTypes NotificationType { get; set; }

        public virtual Java.Lang.Boolean AlwaysScan { get; set; }

        public virtual ScanInfoParams ScanInfo { get; set; } = new ScanInfoParams();

        public virtual BluetoothInfoParams BluetoothInfo { get; set; } = new BluetoothInfoParams();
    }
}
