using Norlerex.Pks.Services.Infrastructure.JsonConverters;
using System.Text.Json;

namespace Norlerex.Pks.Services.Infrastructure
{
    /// <summary>
    /// Turns loosely typed websocket content into a concrete type by a JSON round trip.
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// Hilft beim Deserializieren vom Websocket
        /// </summary>
        /// <typeparam name="TValue">Zieltyp</typeparam>
        /// <param name="content">Das zu konvertierende Objekt</param>
        /// <returns>Das konvertierte Objekt.</returns>
        public static TValue DeserializePayloadContent<TValue>(this object content)
        {
            // Content usually arrives as an untyped object, so it is written back to JSON first
            // and then read as TValue with the same options, including the custom converters.
            var stringContent = JsonSerializer.Serialize(content, JsonConverterProvider.JsonSerializerOptions);
            return JsonSerializer.Deserialize<TValue>(stringContent, JsonConverterProvider.JsonSerializerOptions);
        }
    }
}
