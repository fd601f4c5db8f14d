/*
 * Supplies the JSON options used across the services: case-insensitive reading, camel-case names,
 * enums as strings, and custom converters for network settings and sequences.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norlerex.Pks.Services.Infrastructure.JsonConverters
{
    public static class JsonConverterProvider
    {
        static JsonConverterProvider()
        {
            Converters = new List<JsonConverter>();
            Converters.Add(new JsonStringEnumConverter());
            Converters.Add(new NetworkSettingJsonConverter());
            Converters.Add(new SequenceJsonConverter());
        }

        private static readonly List<JsonConverter> Converters;
        public static JsonSerializerOptions JsonSerializerOptions
        {
            // Each read builds a new options object, so callers may modify their copy, but every
            // copy shares the same converter instances from the static list.
            get
            {
                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true,
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                };

                foreach (var converter in Converters)
                {
                    options.Converters.Add(converter);
                }
                return options;
            }
        }
    }
}
