/*
 * Carries the exception from a failed connect attempt to subscribers of DefaultMqttClient's
 * ConnectingFailed event.
 */
using System;

namespace Norlerex.Domain.Mqtt.Client
{
    public class MqttFailedEventArgs : EventArgs
    {
        public Exception Exception { get; }

        public MqttFailedEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}
