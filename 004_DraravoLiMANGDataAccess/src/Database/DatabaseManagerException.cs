using System;

namespace Draravo.LiMA_NG.Database
{
    /// <summary>
    /// Raised when a local database cannot be initialized; Reason tells the caller whether to
    /// give up, upgrade or recreate the database.
    /// </summary>
    public class DatabaseManagerException : Exception
    {
        public enum FailureReason
        {
            CreationFailed,
            UpgradeFailed,
            NewerDataBaseVersionFound,
            OlderDataBaseVersionFound,
            CanNotReadDBVersion
        }

        public DatabaseManagerException(FailureReason reason, string message) : base(message)
        {
            Reason = reason;
        }

        public DatabaseManagerException(FailureReason reason, string message, Exception innerException) : base(message, innerException)
        {
            Reason = reason;
        }

        public FailureReason Reason { get; private set; }
    }
}
