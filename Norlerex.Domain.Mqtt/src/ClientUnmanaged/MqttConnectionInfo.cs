namespace Norlerex.Domain.Mqtt.ClientUnmanaged
{
    /// <summary>
    /// Connection parameters read once, when Connect builds the client options.
    /// </summary>
    public class MqttConnectionInfo
    {
        /// <summary>
        /// Specific client id of device or software producing mqtt connection.
        /// High federal level: 13x0 controller, Norlerex.Cockpit.Tightening, ...
        /// or the unique serial number of the device.
        /// Not data type int to allow using unique serial numbers for identification and therefore enhance security.
        /// </summary>
        /// <example>
        /// Norlerex.App.MemoryData:'4010' // U90 controller for interlinking
        /// 17564:'1010' // xLCA nutrunner
        /// Norlerex.Cockpit.Tightening.Host:'24564738475' // Tightening-Cockpit application or any software outside the production area
        /// </example>
        public string ClientId { get; set; }

        /// <summary>
        /// The IP-address or URL to the server with which the client should connect.
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// The base for topic, usually X-D-P-0, where X is the serial number of xLCA, PFCR or PFCL.
        /// </summary>
        public string RootTopic { get; set; }

        /// <summary>
        /// The port number.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// MQTT user name for connection.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// MQTT password for connection.
        /// </summary>
        public string Password { get; set; }
    }
}
