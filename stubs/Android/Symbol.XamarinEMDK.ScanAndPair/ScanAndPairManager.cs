// Stand-in for Symbol EMDK: a device that is not here.
using System;

namespace Symbol.XamarinEMDK.ScanAndPair
{
    public partial class ScanAndPairManager : Java.Lang.Object
    {
        public enum States
        {
            Waiting,
            Scanning,
            Discovering,
            Paired,
            Unpaired
        }

        public partial class StatusData : Java.Lang.Object
        {
            public virtual States State { get; set; }

            public virtual ScanAndPairResults? Result { get; set; }
        }

        public partial class StatusEventArgs : EventArgs
        {
            public StatusData P0 { get; set; }
        }

        public event EventHandler<StatusEventArgs> StatusEvent;

        public virtual ScanAndPairConfig Config { get; set; } = new ScanAndPairConfig();

        /// <summary>
        /// Always Success here, scanning and pairing nothing and raising no StatusEvent; EMDK scans
        /// and pairs as Config says.
        /// </summary>
        public virtual ScanAndPairResults ScanAndPair(string pin)
        {
            return ScanAndPairResults.Success;
        }
    }
}
