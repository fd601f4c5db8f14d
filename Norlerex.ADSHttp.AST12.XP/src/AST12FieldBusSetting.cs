/*
 * Translates between the controller's fieldbus settings services and the host-side
 * FieldBusSettings structure. Reading fetches the controller settings and picks the host mode,
 * module type and address fields by matching the concrete settings class. Writing hands the
 * payload's settings to the controller and then polls the writing state until it clears or the
 * payload's timeout runs out. The two services are supplied through the constructor and kept for
 * the lifetime of the object.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.Structs;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.Fieldbus;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTFieldBusSetting))]
    public partial class AST12FieldBusSetting : ASTFieldBusSetting
    {
        private readonly IFieldbusSettingsService FieldbusSettingsService;
        private readonly IFieldbusStatusService FieldbusStatusService;

        public AST12FieldBusSetting(IFieldbusSettingsService fieldbusSettingsService, IFieldbusStatusService fieldbusStatusService)
        {
            FieldbusSettingsService = fieldbusSettingsService;
            FieldbusStatusService = fieldbusStatusService;
        }

        protected override void Convert(MemoryStream ms) { }

        public override FieldBusSettings ReadFieldBusSetting()
        {
            // Result blocks the calling thread until the service task finishes. A faulted task
            // surfaces here as an AggregateException, which this method does not catch.
            var controllerSettings = FieldbusSettingsService.GetFieldbusSettings().Result;
            // Every string field starts as 17 NUL characters. Modes that set no address therefore
            // still return strings of that length, made entirely of NUL.
            var hostSettings = new FieldBusSettings
            {
                IpAddress = new string('\0', 17),
                Subnet = new string('\0', 17),
                Gateway = new string('\0', 17),
                StationName = new string('\0', 17)
            };
            // The mode is tested before the concrete type. A mode of FbNone therefore returns the
            // no-module result whatever settings class the service produced.
            if (controllerSettings.FieldbusMode == FieldbusMode.FbNone)
            {
                hostSettings.FieldBusMode = FieldBusMode.FbNone;
                hostSettings.FieldBusFieldBusType = FieldBusFieldBusType.FbNoFieldbusModule;
                hostSettings.FieldBusEthernetType = FieldBusEthernetType.FbNoNetworkModule;
                return hostSettings;
            }
            // Profibus only sets the bus address, so the four address strings keep their
            // NUL-filled defaults.
            if (controllerSettings is FieldbusSettingsProfibus profibusSettings)
            {
                hostSettings.ProfibusAddress = profibusSettings.ProfibusAddress;
                hostSettings.FieldBusMode = FieldBusMode.FbFieldBus;
                hostSettings.FieldBusFieldBusType = FieldBusFieldBusType.FbTypeProfibus;
                hostSettings.FieldBusEthernetType = FieldBusEthernetType.FbNoNetworkModule;
                return hostSettings;
            }
            if (controllerSettings is FieldbusSettingsProfinet profinetSettings)
            {
                // PadRight only lengthens a string. An 11-character value gains 6 NUL characters
                // to reach 17, while a value already 17 or longer is returned unchanged and is not
                // cut.
                hostSettings.IpAddress = profinetSettings.IpAddress.PadRight(17, '\0');
                hostSettings.Subnet = profinetSettings.Subnet.PadRight(17, '\0');
                hostSettings.Gateway = profinetSettings.Gateway.PadRight(17, '\0');
                // Profinet carries a station name. The EtherNet/IP branch below leaves StationName
                // at its NUL default and sets the DHCP and BOOTP flags instead.
                hostSettings.StationName = profinetSettings.StationName.PadRight(17, '\0');
                hostSettings.FieldBusMode = FieldBusMode.FbNetwork;
                hostSettings.FieldBusFieldBusType = FieldBusFieldBusType.FbNoFieldbusModule;
                hostSettings.FieldBusEthernetType = FieldBusEthernetType.FbTypeProfinet;
                return hostSettings;
            }
            if (controllerSettings is FieldbusSettingsEthernetIp ethernetSettings)
            {
                hostSettings.IpAddress = ethernetSettings.IpAddress.PadRight(17, '\0');
                hostSettings.Subnet = ethernetSettings.Subnet.PadRight(17, '\0');
                hostSettings.Gateway = ethernetSettings.Gateway.PadRight(17, '\0');
                // Each flag is true only when the controller enum equals Active. Any other enum
                // value reads as false.
                hostSettings.DHCP = ethernetSettings.Dhcp == FbDhcp.Active;
                hostSettings.BOOTP = ethernetSettings.Bootp == FbBootp.Active;
                hostSettings.FieldBusMode = FieldBusMode.FbNetwork;
                hostSettings.FieldBusFieldBusType = FieldBusFieldBusType.FbNoFieldbusModule;
                hostSettings.FieldBusEthernetType = FieldBusEthernetType.FbTypeEthernetIp;
                return hostSettings;
            }
            // Any settings type not matched above is reported as the network module no branch above
            // names (the enums hold no Modbus).
            hostSettings.FieldBusMode = FieldBusMode.FbNetwork;
            hostSettings.FieldBusFieldBusType = FieldBusFieldBusType.FbNoFieldbusModule;
            hostSettings.FieldBusEthernetType = FieldBusEthernetType.FbTypeEthercat;
            return hostSettings;
        }

        /// <summary>
        /// The write call is made once, then IsFieldBusWriting is polled back to back with no pause
        /// between calls. Timeout is compared with ElapsedMilliseconds, so it is in milliseconds.
        /// With a timeout of 3000, polling stops with false once more than 3 s have passed.
        /// </summary>
        public override bool WriteFieldBusSetting(FieldBusSettingsPayload settingsPayload)
        {
            WriteFieldBusSettingsToController(settingsPayload.FieldBusSettings);
            bool fieldBusWriting;
            var sw = new Stopwatch();
            sw.Start();
            do
            {
                fieldBusWriting = IsFieldBusWriting();
                // The elapsed time is checked after each poll, before the loop condition. A poll
                // that has just reported "not writing" still yields false if the timeout was
                // already exceeded.
                if (sw.ElapsedMilliseconds > settingsPayload.TimeOutPayload.Timeout)
                    return false;
            } while (fieldBusWriting);
            return true;
        }
    }
}
