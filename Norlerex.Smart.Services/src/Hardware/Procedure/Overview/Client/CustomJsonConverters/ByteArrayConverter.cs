using Newtonsoft.Json;

namespace Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.CustomJsonConverters;

/// <summary>
/// Writes a byte array read from an OPC UA node as a JSON array of numbers, not as Base64 text,
/// and reads either form back.
/// </summary>
public sealed class ByteArrayConverter : JsonConverter<byte[]>
{
    public override void WriteJson(JsonWriter writer, byte[] value, JsonSerializer serializer)
    {
        writer.WriteStartArray();
        foreach (byte item in value) writer.WriteValue(item);
        writer.WriteEndArray();
    }

    public override byte[] ReadJson(JsonReader reader, Type objectType, byte[] existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.String) return Convert.FromBase64String((string)reader.Value);
        if (reader.TokenType == JsonToken.Null) return null;
        return serializer.Deserialize<List<byte>>(reader).ToArray();
    }
}
