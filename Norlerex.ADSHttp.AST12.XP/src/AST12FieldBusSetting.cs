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

        /// <summary>
        /// Maps the controller's fieldbus settings onto the host struct. The text fields are padded
        /// with NUL characters to 17 characters, the fixed width of the host struct, so with no
        /// data all four fields are 17 NULs.
        /// </summary>
        public override FieldBusSettings ReadFieldBusSetting()
        {
            var settingsCHttp = FieldbusSettingsService.GetFieldbusSettings().Result;
            var retCSd = new FieldBusSettings
            {
                IpAddress = new string('\0', 17),
                Subnet = new string('\0', 17),
                Gateway = new string('\0', 17),
                StationName = new string('\0', 17)
            };
            // In None mode every type is None and the address fields stay NUL-filled.
            if (settingsCHttp.FieldbusMode == FieldbusMode.FbNone)
            {
                retCSd.FieldBusMode = FieldBusMode.FbNone;
                retCSd.FieldBusFieldBusType = FieldBusFieldBusType.FbNoFieldbusModule;
                retCSd.FieldBusEthernetType = FieldBusEthernetType.FbNoNetworkModule;
                return retCSd;
            }
            if (settingsCHttp is FieldbusSettingsProfibus profibusSettings)
            {
                retCSd.ProfibusAddress = profibusSettings.ProfibusAddress;
                retCSd.FieldBusMode = FieldBusMode.FbFieldBus;
                retCSd.FieldBusFieldBusType = FieldBusFieldBusType.FbTypeProfibus;
                retCSd.FieldBusEthernetType = FieldBusEthernetType.FbNoNetworkModule;
                return retCSd;
            }
            if (settingsCHttp is FieldbusSettingsProfinet profinetSettings)
            {
                // PadRight only pads and never truncates. A value longer than 17 characters is
                // passed on at full length, and a null value throws.
                retCSd.IpAddress = profinetSettings.IpAddress.PadRight(17, '\0');
                retCSd.Subnet = profinetSettings.Subnet.PadRight(17, '\0');
                retCSd.Gateway = profinetSettings.Gateway.PadRight(17, '\0');
                retCSd.StationName = profinetSettings.StationName.PadRight(17, '\0');
                retCSd.FieldBusMode = FieldBusMode.FbNetwork;
                retCSd.FieldBusFieldBusType = FieldBusFieldBusType.FbNoFieldbusModule;
                retCSd.FieldBusEthernetType = FieldBusEthernetType.FbTypeProfinet;
                return retCSd;
            }
            if (settingsCHttp is FieldbusSettingsEthernetIp ethernetSettings)
            {
                retCSd.IpAddress = ethernetSettings.IpAddress.PadRight(17, '\0');
                retCSd.Subnet = ethernetSettings.Subnet.PadRight(17, '\0');
                retCSd.Gateway = ethernetSettings.Gateway.PadRight(17, '\0');
                retCSd.DHCP = ethernetSettings.Dhcp == FbDhcp.Active;
                retCSd.BOOTP = ethernetSettings.Bootp == FbBootp.Active;
                retCSd.FieldBusMode = FieldBusMode.FbNetwork;
                retCSd.FieldBusFieldBusType = FieldBusFieldBusType.FbNoFieldbusModule;
                retCSd.FieldBusEthernetType = FieldBusEthernetType.FbTypeEthernetIp;
                return retCSd;
            }
            // Any settings type not matched above is reported as the network module no branch above
            // names (the enums hold no Modbus).
            retCSd.FieldBusMode = FieldBusMode.FbNetwork;
            retCSd.FieldBusFieldBusType = FieldBusFieldBusType.FbNoFieldbusModule;
            retCSd.FieldBusEthernetType = FieldBusEthernetType.FbTypeEthercat;
            return retCSd;
        }

        /// <summary>
        /// Writes the settings, then polls until the controller reports it has finished writing.
        /// Returns false once the elapsed time exceeds the payload timeout in milliseconds.
        /// </summary>
        public override bool WriteFieldBusSetting(FieldBusSettingsPayload settingsPayload)
        {
            WriteFieldBusSettingsToController(settingsPayload.FieldBusSettings);
            bool fieldBusWriting;
            var sw = new Stopwatch();
            sw.Start();
            // The loop has no delay, so it polls the controller as fast as each IsFieldBusWriting
            // call returns.
            do
            {
                fieldBusWriting = IsFieldBusWriting();
                if (sw.ElapsedMilliseconds > settingsPayload.TimeOutPayload.Timeout)
                    return false;
            } while (fieldBusWriting);
            return true;
        }
    }
}
