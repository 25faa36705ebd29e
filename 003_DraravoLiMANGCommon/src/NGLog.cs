/*
 * Static wrapper around Serilog's global Log.Logger. Init builds a rolling-file logger whose
 * minimum level is bound to one shared LoggingLevelSwitch, so SwitchLogLevel and SetLogLevel
 * change the level later without rebuilding it. Logger adds the caller's member, file name and
 * line number as properties, which the file output template prints. The file name lives in a
 * static field, so an Init with a path and device ID must come before any Init without them,
 * including the one SetLogLevel("ENABLE") makes.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Sinks.RollingFile;

namespace Draravo.LiMA_NG.Common
{
    public class NGLog
    {
        /// <summary>
        /// The sink itself accepts Verbose, so this switch alone decides which events reach the
        /// file.
        /// </summary>
        private static readonly LoggingLevelSwitch LevelSwitch =
            new LoggingLevelSwitch(LogEventLevel.Information);

        public static bool Initialized { get; private set; }
        
        private static string currentLogFileName = string.Empty;

        public static void Init(string logFilePath = null, string uniqieDeviceID = null, string logLevel = null)
        {
            CreateLogFile(logFilePath, uniqieDeviceID, logLevel);
            Initialized = true;
        }

        public static ILogger Logger([CallerMemberName] string memberName = "",
                                     [CallerFilePath] string filePath = "",
                                     [CallerLineNumber] int lineNumber = 0)
        {
            // Backslashes become '/' so a Windows-style caller path also reduces to the bare file
            // name, e.g. "C:\src\Foo.cs" gives "Foo".
            return Log.Logger
                      .ForContext("MemberName", memberName)
                      .ForContext("FileName", Path.GetFileNameWithoutExtension(filePath.Replace('\\', '/')))
                      .ForContext("LineNumber", lineNumber)
                      .ForContext<NGLog>();
        }

        public static void Close()
        {
            Log.CloseAndFlush();
            Initialized = false;
        }

        public static void SwitchLogLevel(LogEventLevel logEventLevel)
        {
            LevelSwitch.MinimumLevel = logEventLevel;
        }

        /// <summary>
        /// Input is trimmed and upper-cased, so "debug " works. Null, empty or unknown text falls
        /// back to Information; ENABLE rebuilds the logger with the stored file name, DISABLE
        /// closes it.
        /// </summary>
        public static void SetLogLevel(string ngLogLevel)
        {
            if (string.IsNullOrEmpty(ngLogLevel))
            {
                SwitchLogLevel(LogEventLevel.Information);
                return;
            }

            switch (ngLogLevel.Trim().ToUpper())
            {
                case "ENABLE":
                    Init();
                    break;
                case "VERBOSE":
                    SwitchLogLevel(LogEventLevel.Verbose);
                    break;
                case "DEBUG":
                    SwitchLogLevel(LogEventLevel.Debug);
                    break;
                case "INFORMATION":
                    SwitchLogLevel(LogEventLevel.Information);
                    break;
                case "WARNING":
                    SwitchLogLevel(LogEventLevel.Warning);
                    break;
                case "ERROR":
                    SwitchLogLevel(LogEventLevel.Error);
                    break;
                case "FATAL":
                    SwitchLogLevel(LogEventLevel.Fatal);
                    break;
                case "DISABLE":
                    Close();
                    break;
                default:
                    SwitchLogLevel(LogEventLevel.Information);
                    break;
            }
        }

        /// <summary>
        /// The source file of the caller, for the file name that Logger records.
        /// </summary>
        public static string GetCurrentClassFile([CallerFilePath] string filePath = "")
        {
            return filePath;
        }

        /// <summary>
        /// The source line of the caller, for the line number that Logger records.
        /// </summary>
        public static int GetCurrentLineNumber([CallerLineNumber] int lineNumber = 0)
        {
            return lineNumber;
        }

        #region Private Methods

        private static void CreateLogFile(string logfilePath, string uniqieDeviceID, string logLevel)
        {
            if (logfilePath != null && uniqieDeviceID != null)
            {
                // "{Date}" is left for the RollingFile sink to fill in, so each day writes to its
                // own file in that folder. Both path and device ID are needed; if either is null
                // the name from an earlier call is reused.
                currentLogFileName = Path.Combine(logfilePath, "LNG-" + uniqieDeviceID + "-{Date}.log");
            }
            else
            {
                if (string.IsNullOrEmpty(currentLogFileName))
                    throw new System.InvalidOperationException("No log file name specified for logger!");
            }

            // Each file is capped at 10,000,000 bytes and at most 20 files are kept.
            Log.Logger = new LoggerConfiguration()
                         .MinimumLevel.ControlledBy(LevelSwitch)
                         .WriteTo.RollingFile(currentLogFileName, LogEventLevel.Verbose,
                                              "{Timestamp:MM/dd/yyyy HH:mm:ss} [{Level}] [{FileName}.{MemberName}:{LineNumber}] {Message}{NewLine}{Exception}{NewLine}",
                                              fileSizeLimitBytes: 10000000, retainedFileCountLimit: 20)
                         .CreateLogger();

			// Applied after the logger exists, so DISABLE closes the logger just built and ENABLE
			// re-enters Init once with no arguments.
			SetLogLevel(logLevel);

		}
        #endregion
    }
}
