using System;
using Norlerex.DCON.Server;

namespace Norlerex.ADS.PFCI
{
    /// <summary>Debug lines of the plug-in, written to the server's log file only.</summary>
    internal static class DebugLogger
    {
        public static void LogToFile(string message) => Logger.WriteLogfile(message, DateTime.Now, Norlerex.LogMessageType.Debug);
    }
}
