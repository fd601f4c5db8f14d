/*
 * Reads and writes single general-setting values by property name. Reflection maps the requested
 * key onto a GeneralSetting property. The settings are fetched from the service and cached in a
 * field. A write reloads them, changes one property, then saves the whole object back.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.DCON.Common.Infrastructure;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Structs;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTGeneralSettings))]
    public sealed partial class Ast12GeneralSettings : ASTGeneralSettings
    {
        private 
            readonly IGeneralSettingsService GeneralSettingsService;
        /// <summary>
        /// Cached settings object. It stays null until the first Load and is replaced on each
        /// reload.
        /// </summary>
        private 
            GeneralSetting GeneralSettings;

        [ImportingConstructor]
        public Ast12GeneralSettings(IGeneralSettingsService generalSettingsService)
        {
            GeneralSettingsService = generalSettingsService;
        }

        public override string Read(string aPar, bool aReload)
        {
            // The service is queried only when the caller asks for a reload or nothing has been
            // cached yet. Otherwise the previous snapshot answers.
            if (aReload || (null == GeneralSettings))
                Load();
            // GetProperty matches public properties by exact, case-sensitive name. An unknown name
            // gives null, which Read returns as its result.
            var property = typeof(GeneralSetting).GetProperty(aPar);
            return property?.GetValue(GeneralSettings).ToString();
        }
        public override AdsErrorCode WriteValue(ST_StringKeyValuePair data)
        {
            Logger.LogDebug($"[Ast12GeneralSettings.WriteValue] try write {data.Key}:{data.Value}");
            // The key must name a GeneralSetting property. If it does not, the write stops before
            // anything is loaded or saved.
            var property = typeof(GeneralSetting).GetProperty(data.Key);
            if (property == null)
                return AdsErrorCode.DeviceSymbolNotFound;
            
            // Load runs unconditionally so the save below writes the controller's current values,
            // with only the one property changed.
            Load();
            SetNewValueForProperty(data, property);
            // RunSync makes the asynchronous save blocking, so WriteValue returns only after the
            // save completes.
            AsyncHelper.RunSync(() => GeneralSettingsService.SaveGeneralSetting(GeneralSettings));
            
            // Ok is returned even when SetNewValueForProperty changed nothing. That happens for an
            // unparsable value or a property type it does not handle, and the reloaded settings
            // are still saved unchanged.
            return AdsErrorCode.Ok;
        }

        private void SetNewValueForProperty(ST_StringKeyValuePair data, PropertyInfo property)
        {
            if (property.PropertyType == typeof(string))
            {
                property.SetValue(GeneralSettings, data.Value);
                return;
            }
            // This Enum.TryParse overload is case-sensitive. It also accepts numeric strings, so
            // "7" parses even when no member has that value.
            if (property.PropertyType == typeof(TorqueUnit) && Enum.TryParse(data.Value, out TorqueUnit u))
            {
                property.SetValue(GeneralSettings, u);
                return;
            }
            if (property.PropertyType == typeof(BeeperValues) && Enum.TryParse(data.Value, out BeeperValues b))
            {
                property.SetValue(GeneralSettings, b);
                return;
            }
            if (property.PropertyType == typeof(UserAdminProvider) &&
                Enum.TryParse(data.Value, out UserAdminProvider up))
            {
                property.SetValue(GeneralSettings, up);
            }

        }
    }
}
