/*
 * Holds the MQTT client settings exchanged with the server, together with an error-handling
 * strategy and a runtime state snapshot. The Equals method compares the configurable fields one by
 * one, so callers can tell whether edited settings differ from loaded ones. String fields are
 * compared with !=, which in C# is ordinal and case-sensitive.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Mqtt.Model
{
    public sealed class MqttSettings
    {
        public bool IsEnabled { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string BrokerUrl { get; set; }
        public int BrokerPort { get; set; }
        public string CockpitCustomerArea { get; set; }
        public bool EnableSsl { get; set; }
        public bool AcceptSelfSignedCertificates { get; set; }

        public string SerialNumberOfDevice { get; set; }

        /// <summary>
        /// Strategy for situation when connection to broker cannot be established.
        /// </summary>
        public ConnectionErrorHandling ConnectionErrorHandling { get; set; }

        /// <summary>
        /// State info.
        /// </summary>
        public MqttStateInfo MqttStateInfo { get; set; }

        /// <summary>
        /// Returns false at the first differing field. MqttStateInfo is not compared, so two
        /// objects that differ only in state info count as equal. This is an overload, not an
        /// override of object.Equals, so GetHashCode, collections and == still use reference
        /// identity. anotherObject must not be null, because the first check dereferences it.
        /// </summary>
        public bool Equals(MqttSettings anotherObject)
        {
            if (IsEnabled != anotherObject.IsEnabled)
                return false;

            if (Username != anotherObject.Username)
                return false;

            if (Password != anotherObject.Password)
                return false;

            if (BrokerUrl != anotherObject.BrokerUrl)
                return false;

            if (BrokerPort != anotherObject.BrokerPort)
                return false;

            if (CockpitCustomerArea != anotherObject.CockpitCustomerArea)
                return false;

            if (EnableSsl != anotherObject.EnableSsl)
                return false;

            if (SerialNumberOfDevice != anotherObject.SerialNumberOfDevice)
                return false;

            if (ConnectionErrorHandling != anotherObject.ConnectionErrorHandling)
                return false;

            if (AcceptSelfSignedCertificates != anotherObject.AcceptSelfSignedCertificates)
                return false;

            return true;
        }
    }
}
