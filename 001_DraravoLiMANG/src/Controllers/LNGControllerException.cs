/*
 * An exception that carries an ExceptionReason along with its message and inner exception. The
 * reason is set once in the constructor and cannot be changed from outside.
 */
using System;
namespace Draravo.LiMA_NG.Controllers
{
    public class LNGControllerException : Exception
    {
        public enum ExceptionReason
        {
            UserInputValidationFailure = 0
        }

        public LNGControllerException.ExceptionReason Reason { get; private set; }

        public LNGControllerException(LNGControllerException.ExceptionReason reason, string message, System.Exception nestedException)
            : base(message, nestedException)
        {
            this.Reason = reason;
        }
    }
}
