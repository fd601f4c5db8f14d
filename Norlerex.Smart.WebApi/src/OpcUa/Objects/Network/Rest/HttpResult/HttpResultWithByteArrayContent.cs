/*
 * Extends the HTTP result with a raw byte body. ContentLength mirrors the array length, and
 * setting it resizes Content. Both members are left out of JSON serialization but marked as OPC
 * data type members.
 */
using Newtonsoft.Json;
using Opc.UaFx;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Rest.HttpResult
{
    public class HttpResultWithByteArrayContent : HttpResult
    {
        [OpcDataTypeMember]
        [JsonIgnore]
        public int ContentLength
        {
            get => Content.Length;
            set
            {
                var content = Content;
                // A 3-byte Content set to 5 gains two trailing zero bytes, and set to 1 it keeps
                // only the first byte.
                Array.Resize(ref content, value);
                Content = content;
            } 
        }

        [OpcDataTypeMemberLength(nameof(ContentLength))]
        [OpcDataTypeMember]
        [JsonIgnore]
        public byte[] Content { get; set; } = Array.Empty<byte>();
    }
}
