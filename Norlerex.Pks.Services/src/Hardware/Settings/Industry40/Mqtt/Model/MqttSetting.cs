/*
 * Carries the MQTT client configuration, with validation attributes on the fields and a
 * client-side MqttStateInfo for live connection status. Equals compares the ten configuration
 * fields one by one and leaves out MqttStateInfo. As a result, two settings that differ only in
 * runtime state still count as equal. ToString renders the settings as one semicolon-separated
 * line.
 */
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model
{
    public sealed class MqttSetting
    {
        [Required]
        public bool IsEnabled { get; set; }

        [Required]
        [MaxLength(60)]
        public string Username { get; set; }

        [Required]
        [MaxLength(60)]
        public string Password { get; set; }
        [Required]
        [MaxLength(255)]
        public string BrokerUrl { get; set; }

        [Required]
        public int BrokerPort { get; set; }


        [Required]
        [MaxLength(255)]
        public string CockpitCustomerArea { get; set; }

        [Required]
        public bool EnableSsl { get; set; }

        [Required]
        public bool AcceptSelfSignedCertificates { get; set; }

        /// <summary>
        /// RegularExpressionAttribute requires the whole value to match, so only letters and digits
        /// are accepted. Null or an empty string passes, which gives the optional case.
        /// </summary>
        [RegularExpression("([a-zA-Z0-9]{0,255})?$")]    //optional: '' or max 255 char string
        [MaxLength(255)]
        public string SerialNumberOfDevice { get; set; }

        [Required]
        public ConnectionErrorHandling ConnectionErrorHandling{ get; set; }

        /// <summary>
        /// Only a property on the client side
        /// </summary>
        public MqttStateInfo MqttStateInfo { get; set; }

        /// <summary>
        /// Strings are compared by value with !=, so case matters. anotherObject must be non-null,
        /// or the first property access throws NullReferenceException. This is an overload and does
        /// not override object.Equals, so object.Equals and default collection lookups still use
        /// reference equality.
        /// </summary>
        public bool Equals(MqttSetting anotherObject)
        {
            if (this.IsEnabled != anotherObject.IsEnabled) return false;
            if (this.Username != anotherObject.Username) return false;
            if (this.Password != anotherObject.Password) return false;
            if (this.BrokerUrl != anotherObject.BrokerUrl) return false;
            if (this.BrokerPort != anotherObject.BrokerPort) return false;
            if (this.CockpitCustomerArea != anotherObject.CockpitCustomerArea) return false;
            if (this.EnableSsl != anotherObject.EnableSsl) return false;
            if (this.AcceptSelfSignedCertificates != anotherObject.AcceptSelfSignedCertificates) return false;
            if (this.SerialNumberOfDevice != anotherObject.SerialNumberOfDevice) return false;
            if (this.ConnectionErrorHandling != anotherObject.ConnectionErrorHandling) return false;
            return true;
        }


        /// <summary>
        /// Null strings appear as empty text in the interpolated output.
        /// </summary>
        public override string ToString()
        {
            return $"IsEnabled: {IsEnabled}; " +
                $"Username: {Username}; " +
                $"Password: {Password}; " +
                $"BrokerUrl: {BrokerUrl}; " +
                $"BrokerPort: {BrokerPort}; " +
                $"CockpitCustomerArea: {CockpitCustomerArea}; " +
                $"EnableSsl: {EnableSsl}; " +
                $"AcceptSelfSignedCertificates: {AcceptSelfSignedCertificates}; " +
                $"SerialNumberOfDevice: {SerialNumberOfDevice}";
        }
    }
}
