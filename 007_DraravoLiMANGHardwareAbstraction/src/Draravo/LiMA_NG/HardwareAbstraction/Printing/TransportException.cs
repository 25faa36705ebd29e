namespace Draravo.LiMA_NG.HardwareAbstraction.Printing
{
    /// <summary>
    /// Failure of the link to a printer. It is a PrinterException, so callers that handle printer
    /// errors also get transport errors, with the reason telling what went wrong.
    /// </summary>
    public class TransportException : PrinterException
    {
        public enum FailureReason
        {
            NoBTAdapterFound,
            BTNotEnabled,
            DeviceNotFound,
            ConnectionFailed,
            CommunicationFailed
        }

        public TransportException(FailureReason reason, string message) : base(message)
        {
            Reason = reason;
        }

        public FailureReason Reason { get; private set; }
    }
}
