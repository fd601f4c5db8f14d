/*
 * Carries a snapshot of the MQTT client's runtime state: buffer fill and capacity, connection and
 * readiness flags, and an error text. ToString puts every field except ErrorText on one line.
 * ErrorText starts as an empty string rather than null.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Mqtt.Model
{
    public class MqttStateInfo
    {
        public override string ToString()
        {
            return $"ElementsCurrentlyInBuffer: {ElementsCurrentlyInBuffer}; MaximumBufferSize: {MaximumBufferSize}; IsConnectionEstablished: {IsConnectionEstablished}; IsReady: {IsReady}";
        }

        public int ElementsCurrentlyInBuffer { get; set; }

        public int MaximumBufferSize { get; set; }

        public bool IsConnectionEstablished { get; set; }

        public bool IsReady { get; set; }

        public string ErrorText { get; set; } = string.Empty;
    }
}
