// Stand-in for Symbol EMDK: a device that is not here.
using System;

namespace Symbol.XamarinEMDK.Barcode
{
    public partial class Scanner : Java.Lang.Object
    {
        public enum TriggerTypes
        {
            Hard,
            SoftOnce,
            SoftAlways
        }

        public partial class DataEventArgs : EventArgs
        {
            public ScanDataCollection P0 { get; set; }
        }

        public event EventHandler<DataEventArgs> Data;

        public virtual TriggerTypes TriggerType { get; set; }

        public virtual bool IsEnabled { get; set; }

        public virtual bool IsReadPending { get; set; }

        public virtual ScannerInfo ScannerInfo { get; set; }

        public virtual void Enable()
        {
        }

        public virtual void Disable()
        {
        }

        /// <summary>
        /// Starts no read and never raises Data here, unlike EMDK, which raises Data for each
        /// decode.
        /// </summary>
        public virtual void Read()
        {
        }

        public virtual void CancelRead()
        {
        }

        public virtual void Release()
        {
        }

        public virtual ScannerConfig GetConfig()
        {
            return new ScannerConfig();
        }

        public virtual void SetConfig(ScannerConfig config)
        {
        }
    }
}
