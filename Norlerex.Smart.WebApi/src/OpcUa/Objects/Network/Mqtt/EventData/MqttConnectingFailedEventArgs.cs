/*
 * Carries a failed MQTT connection attempt to event subscribers, storing the exception as its
 * ToString() text (type, message and stack trace) rather than as the exception object.
 */
using System;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mqtt.EventData
{
    public class MqttConnectingFailedEventArgs : EventArgs
    {
        public string Exception { get; set; }

        public MqttConnectingFailedEventArgs(Exception exception)
        {
            Exception = exception.ToString();
        }
        
        public MqttConnectingFailedEventArgs()
        {
            // Provided for OPC-Node-Hand-Creation
        }
    }
}
