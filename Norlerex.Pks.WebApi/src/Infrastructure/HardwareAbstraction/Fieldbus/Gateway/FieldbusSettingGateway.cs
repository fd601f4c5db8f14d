/*
 * Connects the fieldbus settings DTO to the module. A write reads the module's current settings,
 * merges the DTO into them and sends them back, so any setting the DTO leaves out keeps the value
 * the module reported. A read turns the module's settings into a DTO, then sets mode and type
 * fields from the detected bus type. SetFlags runs after Bootp and Dhcp are copied and rewrites
 * two bits of the flag word to match them.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Gateway
{
    public class FieldbusSettingGateway : IFieldbusSettingGateway
    {
        private readonly IFieldBus FieldBus;

        public FieldbusSettingGateway(IFieldBus fieldBus)
        {
            FieldBus = fieldBus;
        }

        public async Task WriteFieldbusSetting(FieldbusSettingDto setting)
        {
            // The type is captured once, before the read, and passed to the final write together
            // with the merged settings.
            var fieldbusType = FieldBus.FieldBusType;
            var fieldbusInfo = await FieldBus.GetFieldBusSettings();


            // Address strings are applied only when non-empty, so an empty or null value keeps the
            // module's current address. A malformed value makes IPAddress.Parse throw
            // FormatException before anything is written.
            if (!string.IsNullOrEmpty(setting.Gateway))
            {
                fieldbusInfo.Gateway = IPAddress.Parse(setting.Gateway);
            }

            if (!string.IsNullOrEmpty(setting.IpAddress))
            {
                fieldbusInfo.IpAddress = IPAddress.Parse(setting.IpAddress);
            }

            // Unlike the addresses, this field and the ones below are copied unconditionally, so a
            // null or default value in the DTO replaces what the module reported.
            fieldbusInfo.StationName = setting.StationName;

            if (!string.IsNullOrEmpty(setting.Subnet))
            {
                fieldbusInfo.NetMask = IPAddress.Parse(setting.Subnet);
            }

            fieldbusInfo.ModulAdress = setting.ProfibusAddress;
            fieldbusInfo.ProfibusBaudrate = setting.ProfibusBaudrate;
            fieldbusInfo.Bootp = setting.Bootp;
            fieldbusInfo.Dhcp = setting.Dhcp;
            fieldbusInfo.ModbusBaudrate = setting.ModbusBaudrate;

            if (!string.IsNullOrEmpty(setting.FirmwareVersion))
            {
                // Splits a dotted version into numbers, so "1.2.3" becomes [1, 2, 3]; a
                // non-numeric part makes int.Parse throw before the write.
                fieldbusInfo.FirmwareVersion = Array.ConvertAll(setting.FirmwareVersion.Split('.'), int.Parse);
            }

            fieldbusInfo.HardwareVersion = setting.HardwareVersion;
            fieldbusInfo.DeviceType = setting.DeviceType;
            fieldbusInfo.OrderNumber = setting.OrderNumber;
            fieldbusInfo.StationType = setting.StationType;
            fieldbusInfo.DeviceName = setting.DeviceName;
            fieldbusInfo.SerialNumber = setting.SerialNumber;


            SetFlags(setting, fieldbusInfo);

            // write fieldbus settings to module
            await FieldBus.WriteFieldBusSettings(fieldbusInfo, fieldbusType);
        }


        public async Task<FieldbusSettingDto> ReadFieldbusSetting()
        {
            var fieldbusType = FieldBus.FieldBusType;
            var fieldbusInfo = await FieldBus.GetFieldBusSettings();

            var fieldbusSetting = FieldbusSettingDto.FromFieldbusInfo(fieldbusInfo);

            // The network types set only FieldbusEthernetType and ProfiBus sets only
            // FieldbusFieldbusType, so the other field keeps whatever FromFieldbusInfo produced.
            // Any other type, such as None or Undefined, overwrites all three fields with the
            // no-module values.
            switch (fieldbusType)
            {
                case Structs.FieldBusTypes.Ethercat:
                    fieldbusSetting.FieldbusMode = FieldbusMode.FbNetwork;
                    fieldbusSetting.FieldbusEthernetType = FbEthernetType.FbTypeEthercat;
                    break;
                case Structs.FieldBusTypes.EthernetIp:
                    fieldbusSetting.FieldbusMode = FieldbusMode.FbNetwork;
                    fieldbusSetting.FieldbusEthernetType = FbEthernetType.FbTypeEthernetIp;
                    break;
                case Structs.FieldBusTypes.ProfiNet:
                    fieldbusSetting.FieldbusMode = FieldbusMode.FbNetwork;
                    fieldbusSetting.FieldbusEthernetType = FbEthernetType.FbTypeProfinet;
                    break;
                case Structs.FieldBusTypes.ProfiBus:
                    fieldbusSetting.FieldbusMode = FieldbusMode.FbFieldbus;
                    fieldbusSetting.FieldbusFieldbusType = FbFieldbusType.FbTypeProfibus;
                    break;
                default:
                    fieldbusSetting.FieldbusMode = FieldbusMode.FbNone;
                    fieldbusSetting.FieldbusFieldbusType = FbFieldbusType.FbNoFieldbusModule;
                    fieldbusSetting.FieldbusEthernetType = FbEthernetType.FbNoNetworkModule;
                    break;
            }


            return fieldbusSetting;
        }

        /// <summary>
        /// Starts from the flag word the DTO carries and forces bit 3 of its first byte to follow
        /// Bootp and bit 4 to follow Dhcp, leaving every other bit as given. Example: Flags 0x21
        /// with Bootp active and Dhcp inactive gives 0x21 | 0x08 = 0x29, and clearing bit 4 leaves
        /// 0x29. The bytes are in host order, so on little-endian machines the first byte is the
        /// least significant one.
        /// </summary>
        private static void SetFlags(FieldbusSettingDto setting, FieldBusInfo fieldbusInfo)
        {
            var flags = BitConverter.GetBytes(setting.Flags);

            if (setting.Bootp == FbBootp.Active)
            {
                flags[0] = FieldBusIoHandler.SetBit(flags[0], 3);
            }
            else
            {
                flags[0] = FieldBusIoHandler.ClearBit(flags[0], 3);
            }

            if (setting.Dhcp == FbDhcp.Active)
            {
                flags[0] = FieldBusIoHandler.SetBit(flags[0], 4);
            }
            else
            {
                flags[0] = FieldBusIoHandler.ClearBit(flags[0], 4);
            }

            fieldbusInfo.Flags = BitConverter.ToInt32(flags);
        }
    }
}
