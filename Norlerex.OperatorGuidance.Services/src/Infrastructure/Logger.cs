using System;
using System.IO;

namespace Norlerex.OperatorGuidance.Services.Infrastructure
{
    /// <summary>
    /// Trace of the device and presentation steps: one time-stamped line per call in
    /// OperatorGuidance.log in the temp folder. A failing write is ignored.
    /// </summary>
    public static class Logger
    {
        private static readonly object SyncRoot = new object();

        public static string LogFile { get; set; } = Path.Combine(Path.GetTempPath(), "OperatorGuidance.log");

        public static void Append(string message)
        {
            try
            {
                lock (SyncRoot)
                {
                    File.AppendAllText(LogFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {message}{Environment.NewLine}");
                }
            }
            catch
            {
            }
        }
    }
}
