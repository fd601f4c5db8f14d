/*
 * Deserializes the ToString() text of any object as JSON with the shared options. Null content
 * throws NullReferenceException.
 */
using System.Text.Json;
using Norlerex.Smart.Services.Infrastructure.JsonConverters;

namespace Norlerex.Smart.Services.Infrastructure;

public static class JsonHelper
{
    public static TValue DeserializePayloadContent<TValue>(this object content)
    {
        return
            JsonSerializer.Deserialize<TValue>(content.ToString(), JsonConverterProvider.JsonSerializerOptions);
    }
}
