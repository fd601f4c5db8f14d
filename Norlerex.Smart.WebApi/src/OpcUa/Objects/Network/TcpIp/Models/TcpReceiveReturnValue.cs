/*
 * Holds the result of a TCP receive as decoded text plus raw bytes. The raw byte count is exposed
 * as a separate OPC member that sizes the byte array.
 */
using Newtonsoft.Json;
using Opc.UaFx;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.Models;

public class TcpReceiveReturnValue
{
    [OpcDataTypeMember]
    [JsonIgnore]
    public int ResultLengthRawResponse
    {
        get { return ServerResponseRaw.Length; }
        // Setting the length resizes the raw array, truncating it or padding it with zero bytes.
        // For example, setting 3 on a 5-byte array keeps its first 3 bytes.
        set
        {
            var rawResponse = ServerResponseRaw;
            Array.Resize(ref rawResponse, value);
            ServerResponseRaw = rawResponse;
        }
    }

    public string ServerResponse { get; set; } = string.Empty;

    [OpcDataTypeMemberLength(nameof(ResultLengthRawResponse))]
    [OpcDataTypeMember]
    [JsonIgnore]
    public byte[] ServerResponseRaw { get; set; } = Array.Empty<byte>();
}
