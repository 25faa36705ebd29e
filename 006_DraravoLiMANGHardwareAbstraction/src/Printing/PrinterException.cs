/*
 * Defines the exception type for printer failures, holding a message and, optionally, the
 * exception that caused it.
 */
using System;

namespace Draravo.LiMA_NG.HardwareAbstraction.Printing
{
    /// <summary>
    /// Class representing exceptions thrown by printer.
    /// </summary>
    public class PrinterException : Exception
    {
        #region Constructors
        public PrinterException(string message) : base(message) { }

        /// <summary>
        /// Passes the nested exception to the base class, so it is available as InnerException.
        /// </summary>
        public PrinterException(string message, Exception nestedException) : base(message, nestedException) { }
        #endregion
    }
}
