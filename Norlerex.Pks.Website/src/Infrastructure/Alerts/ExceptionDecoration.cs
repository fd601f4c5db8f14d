/*
 * Bundles the two translated fallback texts with the exception: the device text is used for
 * gateway failures, the other text for every other exception.
 */
using System;

namespace Norlerex.Pks.Website.Infrastructure.Alerts
{
    public sealed class ExceptionDecoration
    {
        public ExceptionDecoration(string runTimeErrorDeviceMessage, string runTimeErroMessage, Exception exception)
        {
            RunTimeErrorDeviceMessage = runTimeErrorDeviceMessage;
            RunTimeErroMessage = runTimeErroMessage;
            Exception = exception;
        }

        public string RunTimeErrorDeviceMessage { get; }
        public string RunTimeErroMessage { get; }
        public Exception Exception { get; }
    }
}
