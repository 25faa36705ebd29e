/*
 * An exception that carries an ExceptionReason next to its message, so a catcher can tell a
 * user-processing error from a general one; the second constructor also keeps the causing
 * exception.
 */
using System;
namespace Draravo.LiMA_NG.Business
{
    public class RegisterManagerException : Exception
    {
        public enum ExceptionReason
        {
            UserProcessingError,
            GeneralError
        }

        public ExceptionReason Reason { get; private set; }

        public RegisterManagerException(ExceptionReason reason, string message) : base(message)
        {
            this.Reason = reason;
        }

        public RegisterManagerException(ExceptionReason reason, string message, Exception e) : base(message, e)
        {
            this.Reason = reason;
        }
    }
}
