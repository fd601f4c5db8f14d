using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model;
using Norlerex.ADSHttp.ASTCommon.XP.Structs;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.Fieldbus;
using Norlerex.DCON.Common.Infrastructure;

namespace Norlerex.ADSHttp.AST12.XP
{
    public partial class AST12FieldBusSetting
    {
        /// <summary>
        /// Saves the host struct as the controller's settings of its type, the mapping of ReadFieldBusSetting back.
        /// Mode and types keep their values: the host enums list them in the controller's order.
        /// </summary>
        private void WriteFieldBusSettingsToController(FieldBusSettings settings)
        {
            FieldbusSettings toController;
            if (settings.FieldBusMode == FieldBusMode.FbFieldBus && settings.FieldBusFieldBusType == FieldBusFieldBusType.FbTypeProfibus)
            {
                toController = new FieldbusSettingsProfibus { ProfibusAddress = settings.ProfibusAddress };
            }
            else if (settings.FieldBusMode == FieldBusMode.FbNetwork && settings.FieldBusEthernetType == FieldBusEthernetType.FbTypeProfinet)
            {
                toController = new FieldbusSettingsProfinet
                {
                    IpAddress = settings.IpAddress, Subnet = settings.Subnet, Gateway = settings.Gateway, StationName = settings.StationName
                };
            }
            else if (settings.FieldBusMode == FieldBusMode.FbNetwork && settings.FieldBusEthernetType == FieldBusEthernetType.FbTypeEthernetIp)
            {
                toController = new FieldbusSettingsEthernetIp
                {
                    IpAddress = settings.IpAddress, Subnet = settings.Subnet, Gateway = settings.Gateway,
                    Dhcp = settings.DHCP ? FbDhcp.Active : FbDhcp.Inactive, Bootp = settings.BOOTP ? FbBootp.Active : FbBootp.Inactive
                };
            }
            else
            {
                toController = new FieldbusSettings();
            }
            toController.FieldbusMode = (FieldbusMode)settings.FieldBusMode;
            toController.FieldbusFieldbusType = (FbFieldbusType)settings.FieldBusFieldBusType;
            toController.FieldbusEthernetType = (FbEthernetType)settings.FieldBusEthernetType;
            AsyncHelper.RunSync(() => FieldbusSettingsService.SaveFieldbusSettings(toController));
        }

        /// <summary>The controller is still writing the settings to its fieldbus module while it reports flashing.</summary>
        public override bool IsFieldBusWriting() => AsyncHelper.RunSync(FieldbusStatusService.GetFieldbusStatus).IsFlashing;
    }
}
