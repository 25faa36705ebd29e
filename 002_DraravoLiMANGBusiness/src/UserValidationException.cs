/*
 * Exception carrying a FailureReason next to its message. Either constructor sets it, and the
 * second also passes an inner exception on to the base Exception.
 */
using System;

namespace Draravo.LiMA_NG.Business
{
    public class UserValidationException : Exception
    {
        public enum FailureReason
        {
            InvalidCredentials,
            InvalidPlant,
            InternalServerError,
            RequestFailed,
            // the names other callers use for the members above
            HttpRequestFailed = RequestFailed
        }

        public UserValidationException(FailureReason r, string message) : base(message)
        {
            Result = r;
        }

        public UserValidationException(FailureReason r, string message, Exception innerException) : base(message, innerException)
        {
            Result = r;
        }

        /// <summary>
        /// Set only by the constructors, so the reason stays fixed for the exception's lifetime.
        /// </summary>
        public FailureReason Result { get; private set; }
    }
}
