/*
 * Contract for recording exceptions, notifications and debug entries, each with a title, a message
 * and optional extra parameters.
 */
using System;

namespace Norlerex.Core.Base.Crosscutting.Logging
{
    public interface ILoggingService
    {
        void AddException(string title, string message);

        void AddException(Exception exception, string source = "");

        void AddNotification(string title, string message, params string[] parameters);

        void AddDebug(string title, string message, params string[] parameters);
    }
}
