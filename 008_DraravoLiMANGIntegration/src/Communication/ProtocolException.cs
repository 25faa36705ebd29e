using System;

namespace Draravo.LiMA_NG.Integration.Communication
{
    /// <summary>
    /// Error raised by protocol operations; the Reason lets callers branch on the failure kind
    /// without parsing the message.
    /// </summary>
    public class ProtocolException : Exception
    {
        public enum Reason
        {
            InternalError,
            AuthenticationError,
            HTTPError,
            ConfigurationError,
            /// <summary>
            /// The server could not be reached.
            /// </summary>
            NoConnection,
            /// <summary>
            /// The server refuses the user's login.
            /// </summary>
            LOGINHASBEENDISABLED
        }

        public Reason ExceptionReason { get; private set; }

        /// <summary>
        /// The reason is fixed at construction; the message goes to the base Exception.
        /// </summary>
        public ProtocolException(Reason r, string message) : base(message)
        {
            ExceptionReason = r;
        }
    }
}
