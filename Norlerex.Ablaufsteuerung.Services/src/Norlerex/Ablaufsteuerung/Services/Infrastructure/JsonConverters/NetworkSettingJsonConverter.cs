/*
 * Chooses between the base network setting and its static variant from the AssignNetworkConfigBy
 * value. ReadJson then fills the chosen instance from the same buffered JSON.
 */
using System;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.NetworkSettings.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.JsonConverters
{
    public class NetworkSettingJsonConverter : CustomCreationConverter<NetworkSetting>
    {
        public override NetworkSetting Create(Type objectType)
        {
            return new NetworkSetting();
        }

        /// <summary>
        /// Any value other than the enum's zero value selects NetworkSettingStatic. The property
        /// must be present, because a missing one gives a null token and ToObject throws.
        /// </summary>
        public NetworkSetting Create(Type objectType, JObject jObject)
        {
            var assignNetworkConfig = jObject
                .GetValue(nameof(NetworkSetting.AssignNetworkConfigBy), StringComparison.OrdinalIgnoreCase)
                .ToObject<AssignNetworkConfig>();

            if (assignNetworkConfig != default(AssignNetworkConfig))
            {
                return new NetworkSettingStatic();
            }

            return new NetworkSetting();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            var target = Create(objectType, jObject);
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }
    }
}
