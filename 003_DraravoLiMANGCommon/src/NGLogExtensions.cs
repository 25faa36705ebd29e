using System;
using System.Runtime.CompilerServices;
using Serilog;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Writes a caught exception to the log with a message: ex.NGLog("..."); and gives any object
    /// the log with its caller's member, file and line: this.Logger().Error(...).
    /// </summary>
    public static class NGLogExtensions
    {
        public static void NGLog(this Exception exception, string message)
        {
            Common.NGLog.Logger().Error(exception, message);
        }

        /// <summary>Logs an exception with its own message: NGLog.Logger().Error(ex).</summary>
        public static void Error(this ILogger logger, Exception exception)
        {
            logger.Error(exception, exception?.Message);
        }

        public static ILogger Logger(this object source,
                                     [CallerMemberName] string memberName = "",
                                     [CallerFilePath] string filePath = "",
                                     [CallerLineNumber] int lineNumber = 0)
        {
            return Common.NGLog.Logger(memberName, filePath, lineNumber);
        }
    }
}
