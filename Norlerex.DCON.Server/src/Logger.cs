using System;
using System.Globalization;
using System.IO;
using Norlerex.Common;
using Norlerex.DCON.Server.Gui;

namespace Norlerex.DCON.Server
{
    /// <summary>
    /// The program's log: every entry goes to the log view's store (FormFunctions) and to the
    /// handlers of AppendLogItemExEvent; the window writes it to the log file.
    /// </summary>
    public static class Logger
    {
        private static readonly object FileLock = new object();

        public static event FormFunctions.AppendLogItemExHandler AppendLogItemExEvent
        {
            add => FormFunctions.AppendLogItemExEvent += value;
            remove => FormFunctions.AppendLogItemExEvent -= value;
        }

        public static string LogFolder => Path.Combine(Tools.ApplicationPath, "log");

        public static void LogError(string message) => FormFunctions.LoggerItemAddEx(message, LogMessageType.Error);

        public static void LogWarning(string message) => FormFunctions.LoggerItemAddEx(message, LogMessageType.Warning);

        public static void LogInformation(string message) => FormFunctions.LoggerItemAddEx(message, LogMessageType.Information);

        public static void LogSuccess(string message) => FormFunctions.LoggerItemAddEx(message, LogMessageType.Success);

        public static void LogDebug(string message) => FormFunctions.LoggerItemAddEx(message, LogMessageType.Debug);

        public static void LogExtendedDebug(string message) => FormFunctions.LoggerItemAddEx(message, LogMessageType.Exception);

        /// <summary>Start and end lines of the process; written only while log files are on.</summary>
        public static void WriteProcessInfoToLogfile(string message)
        {
            if (ServerForm.WriteLogFile)
            {
                WriteLogfile(message, DateTime.Now, LogMessageType.Information);
            }
        }

        /// <summary>Appends one line to the day's file log/yyyy-MM-dd.log; a failed write is dropped.</summary>
        public static void WriteLogfile(string message, DateTime dateTime, LogMessageType type)
        {
            try
            {
                lock (FileLock)
                {
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(
                        Path.Combine(LogFolder, dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".log"),
                        $"{dateTime:yyyy-MM-dd HH:mm:ss.fff}\t{type}\t{message}{Environment.NewLine}");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
