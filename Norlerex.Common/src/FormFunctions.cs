using System;
using System.Collections.Generic;

namespace Norlerex
{
    public enum LogMessageType
    {
        Debug = 0,
        Information = 1,
        Warning = 2,
        Error = 3,
        Success = 4,
        OK = Success,
        Exception = 5,
        ApplicationError = 6,
        Other = 7
    }

    public class LogItem
    {
        public string LogMessage { get; set; }
        public LogMessageType LogMessageType { get; set; }
        public DateTime DateAndTime { get; set; }
    }

    /// <summary>
    /// The program's log: keeps every message for the log view and hands each one to the
    /// program's handlers. The Show flags are the log view's filters.
    /// </summary>
    public static class FormFunctions
    {
        public delegate void AppendLogItemHandler(string message);
        public delegate void AppendLogItemExHandler(string message, LogMessageType type);

        public static event AppendLogItemHandler AppendLogItemEvent;
        public static event AppendLogItemExHandler AppendLogItemExEvent;

        public static bool ShowSuccess { get; set; }
        public static bool ShowErrors { get; set; }
        public static bool ShowWarnings { get; set; }
        public static bool ShowInformations { get; set; }
        public static bool ShowDebugMessages { get; set; }
        public static bool ShowExtendedDebugMessages { get; set; }
        public static bool ShowMouseMessages { get; set; }

        private static readonly List<LogItem> LogMessages = new List<LogItem>();

        public static void LoggerItemAdd(string message)
        {
            Store(message, LogMessageType.Other);
            AppendLogItemEvent?.Invoke(message);
        }

        public static void LoggerItemAddEx(string message, LogMessageType type = LogMessageType.Error)
        {
            Store(message, type);
            AppendLogItemExEvent?.Invoke(message, type);
        }

        public static List<LogItem> GetShownLogMessages()
        {
            lock (LogMessages) return new List<LogItem>(LogMessages);
        }

        public static void ClearLogMessages()
        {
            lock (LogMessages) LogMessages.Clear();
        }

        private static void Store(string message, LogMessageType type)
        {
            lock (LogMessages)
                LogMessages.Add(new LogItem { LogMessage = message, LogMessageType = type, DateAndTime = DateTime.Now });
        }
    }
}
