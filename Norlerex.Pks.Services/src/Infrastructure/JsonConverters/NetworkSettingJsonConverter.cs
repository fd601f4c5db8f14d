/*
 * Reads a network setting and picks its concrete type from its assignment mode; writing is not
 * supported, so serializing a NetworkSetting with options containing this converter throws
 * NotSupportedException.
 */
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norlerex.Pks.Services.Infrastructure.JsonConverters
{
    public class NetworkSettingJsonConverter : JsonConverter<NetworkSetting>
    {
        public override NetworkSetting Read(
            ref Utf8JsonReader reader,
            Type typeToConvert, 
            JsonSerializerOptions options)
        {
            
            // The value is buffered as a document so it can be parsed twice.
            var content = JsonDocument.ParseValue(ref reader);
            
            // These fresh options lack this converter, so the inner Deserialize calls don't
            // re-enter Read.
            var optionsForJson = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true
            };
            optionsForJson.Converters.Add(new JsonStringEnumConverter());
            var networkSetting = JsonSerializer.Deserialize<NetworkSetting>(content.RootElement.ToString(), optionsForJson);
            if (networkSetting.AssignNetworkConfigBy == AssignNetworkConfig.Dhcp)
            {
                return networkSetting;
            }

            // Any mode other than Dhcp parses the same JSON again as NetworkSettingStatic.
            return JsonSerializer.Deserialize<NetworkSettingStatic>(content.RootElement.ToString(), optionsForJson);
            
        }
        
        public override void Write(
            Utf8JsonWriter writer, 
            NetworkSetting value,
            JsonSerializerOptions options)
        {
            throw new NotSupportedException();
        }

    }
}
