/*
 * Builds one shared JsonMediaTypeFormatter whose serializer settings hold the converter list and
 * contract resolver exposed here, all created once in the static constructor.
 */
using System.Collections.Generic;
using System.Net.Http.Formatting;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.JsonConverters
{
    public static class JsonConverterProvider
    {
        public static List<JsonConverter> Converters { get; }

        public static DefaultContractResolver DefaultContractResolver { get; }

        public static JsonMediaTypeFormatter MediaFormater { get; }
        
        static JsonConverterProvider()
        {
            // The settings receive this list instance itself, so converters added below, or later
            // through the public Converters property, also apply to the formatter.
            Converters = new List<JsonConverter>();
            DefaultContractResolver = new DefaultContractResolver();
            MediaFormater = new JsonMediaTypeFormatter
            {
                SerializerSettings = new JsonSerializerSettings
                {
                    Converters = Converters,
                    ContractResolver = DefaultContractResolver
                }
            };
            
            // Newtonsoft uses the first converter that can handle a type; StringEnumConverter
            // makes enums read and write as names.
            Converters.Add(new StringEnumConverter());
            Converters.Add(new SequenceStepJsonConverter());
            Converters.Add(new FieldbusSettingJsonConverter());
            Converters.Add(new NetworkSettingJsonConverter());
        }
    }
}
