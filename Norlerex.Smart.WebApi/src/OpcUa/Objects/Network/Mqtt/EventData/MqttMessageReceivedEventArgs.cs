/*
 * Copies the fields of an MQTTnet received-message event into a plain object whose settable
 * properties can be exposed as OPC data and serialized to JSON. The payload is kept both as raw
 * bytes and as a UTF-8 decoded string, so text consumers need no decoding of their own.
 */
using System;
using System.Text;
using MQTTnet;
using MQTTnet.Protocol;
using Newtonsoft.Json;
using Opc.UaFx;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mqtt.EventData
{
    public class MqttMessageReceivedEventArgs : EventArgs
    {
        public MqttMessageReceivedEventArgs()
        {
        }
        
        public MqttMessageReceivedEventArgs(MqttApplicationMessageReceivedEventArgs message)
        {
            ClientId = message.ClientId;
            Topic = message.ApplicationMessage.Topic;
            PayloadByteArray = message.ApplicationMessage.Payload;
            // Decoding uses the UTF8 defaults, so invalid byte sequences become replacement
            // characters instead of throwing, while binary payloads stay intact in
            // PayloadByteArray.
            Utf8PayloadString = System.Text.Encoding.UTF8.GetString(message.ApplicationMessage.Payload);
            QualityOfServiceLevel = message.ApplicationMessage.QualityOfServiceLevel;
            Retain = message.ApplicationMessage.Retain;
            Dup = message.ApplicationMessage.Dup;
            ContentType = message.ApplicationMessage.ContentType;
            ResponseTopic = message.ApplicationMessage.ResponseTopic;
            ProcessingFailed = message.ProcessingFailed;
            ReasonCode = message.ReasonCode;
            IsHandled = message.IsHandled;
            AutoAcknowledge = message.AutoAcknowledge;
        }

        public string ClientId { get; set; }
        public string Topic { get; set; }

        /// <summary>
        /// Both payload members are left out of JSON, where Utf8PayloadString carries the content;
        /// the OPC attribute refers to LengthBytePayload for the array's length.
        /// </summary>
        [OpcDataTypeMemberLength(nameof(LengthBytePayload)), OpcDataTypeMember, JsonIgnore]
        public byte[] PayloadByteArray { get; set; } = Array.Empty<byte>();

        [OpcDataTypeMember, JsonIgnore]
        public int LengthBytePayload;
        
        public string Utf8PayloadString { get; set; }

        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }

        public bool Retain { get; set; }

        public bool Dup { get; set; }
        
        public string ContentType { get; set; }

        public string ResponseTopic { get; set; }

        public bool ProcessingFailed { get; set; }
        
        public MqttApplicationMessageReceivedReasonCode ReasonCode { get; set; }

        public bool IsHandled { get; set; }

        public bool AutoAcknowledge { get; set; }

    }
}
