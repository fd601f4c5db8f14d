/*
 * Reads a fieldbus settings object and picks which concrete settings class to fill, based on three
 * enum properties in the same JSON. ReadJson loads the whole object first and lets the
 * two-argument Create choose the class. It then populates that instance from the buffered JSON, so
 * the choice does not depend on property order.
 */
using System;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.JsonConverters
{
    public class FieldbusSettingJsonConverter : CustomCreationConverter<FieldbusSettings>
    {
        public override FieldbusSettings Create(Type objectType)
        {
            return new FieldbusSettings();
        }

        /// <summary>
        /// All three properties must be present, matched by name ignoring case; a missing one gives
        /// a null token and the ToObject call on it throws. For example, mode FbNetwork with
        /// ethernet type FbTypeProfinet yields FieldbusSettingsProfinet, and the fieldbus type is
        /// not consulted.
        /// </summary>
        public FieldbusSettings Create(Type objectType, JObject jObject)
        {
            var mode = jObject.GetValue(nameof(FieldbusSettings.FieldbusMode), StringComparison.OrdinalIgnoreCase)
                .ToObject<FieldbusMode>();
            var fieldbusType = jObject
                .GetValue(nameof(FieldbusSettings.FieldbusFieldbusType), StringComparison.OrdinalIgnoreCase)
                .ToObject<FbFieldbusType>();

            var ethernetType = jObject
                .GetValue(nameof(FieldbusSettings.FieldbusEthernetType), StringComparison.OrdinalIgnoreCase)
                .ToObject<FbEthernetType>();

            if (mode == FieldbusMode.FbFieldbus && fieldbusType == FbFieldbusType.FbTypeProfibus)
            {
                return new FieldbusSettingsProfibus();
            }
            
            if (mode == FieldbusMode.FbNetwork && ethernetType == FbEthernetType.FbTypeEthernetIp)
            {
                return new FieldbusSettingsEthernetIp();
            }

            if (mode == FieldbusMode.FbNetwork && ethernetType == FbEthernetType.FbTypeProfinet)
            {
                return new FieldbusSettingsProfinet();
            }
            
            // Any other combination, such as FbFieldbus with a non-Profibus type, falls back to
            // the base class.
            return new FieldbusSettings();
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
