/*
 * Snapshot of the MQTT client's runtime state: buffer fill level against its capacity, connection
 * and readiness flags, and the last error text. MqttSetting carries it on the client side only.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model
{
    public class MqttStateInfo
    {
        public int ElementsCurrentlyInBuffer { get; set; }
        public int MaximumBufferSize { get; set; }
        public bool IsConnectionEstablished { get; set; }
        public string ErrorText { get; set; } = string.Empty;
        public bool IsReady { get; set; }

        /// <summary>
        /// Produces one semicolon-separated line of all five properties, for logging.
        /// </summary>
        public override string ToString()
        {
             return $"ElementsCurrentlyInBuffer: {ElementsCurrentlyInBuffer}; " +
                    $"MaximumBufferSize: {MaximumBufferSize}; " +
                    $"IsConnectionEstablished: {IsConnectionEstablished}; " +
                    $"ErrorText: {ErrorText}; " +
                    $"IsReady: {IsReady}";
        }
    }
}
