/*
 * Exception that carries a message, optionally wrapping the exception that caused it.
 */
using System;

namespace Draravo.SelvoTix.Business.Others
{
    public class ServerManagerException : Exception
    {
        public ServerManagerException(string message) : base(message) { }

        /// <summary>
        /// nested becomes the base class InnerException.
        /// </summary>
        public ServerManagerException(string message, Exception nested) : base(message, nested) { }
    }
}
