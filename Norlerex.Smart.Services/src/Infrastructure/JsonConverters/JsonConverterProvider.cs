/*
 * Supplies the JSON settings shared by the gateways and helpers: case-insensitive property
 * matching, camelCase names and enums as strings. Each read of the property builds a new options
 * object, but the converter instances in the static list are shared.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norlerex.Smart.Services.Infrastructure.JsonConverters;

public static class JsonConverterProvider
{
    private static readonly List<JsonConverter> Converters;

    static JsonConverterProvider()
    {
        Converters = new List<JsonConverter>();
        // Enums are written by member name instead of by number.
        Converters.Add(new JsonStringEnumConverter());
    }

    public static JsonSerializerOptions JsonSerializerOptions
    {
        get
        {
            var jsonSerializerOptions =
                new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true,
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                };

            foreach (var converter in Converters) jsonSerializerOptions.Converters.Add(converter);

            return jsonSerializerOptions;
        }
    }
}
