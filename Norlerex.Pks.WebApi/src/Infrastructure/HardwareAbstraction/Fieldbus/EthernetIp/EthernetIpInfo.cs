/*
 * Reads and writes the EtherNet/IP settings of a fieldbus module as numbered parameters: IP
 * address, netmask, gateway, a 16-bit flags word, and a 30-byte device name. Reading fills a new
 * FieldBusInfo one field at a time. It derives the Bootp and Dhcp states from flag bits 3 and 4,
 * then adds the common fieldbus values. Writing sends each address with its four bytes in reverse
 * order, and the flags low byte first. The flags write uses the same byte order that
 * ReadEthernetIpFlags decodes.
 */
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.Extensions;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure;
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.EthernetIp
{
    public class EthernetIpInfo : IReadWriteFieldBusInfo
    {
        /*
		 * EthernetIP Parameter:
		 * IPADDR   = 311
		 * NETWORK  = 313
		 * GATEWAY  = 315
		 * NameName = 323!
		*/

        private readonly IFieldBusFunctions FieldBusFunctions;

        /// <summary>
        /// These offsets are the parameter numbers passed to GetParameterAsync, SetParameterAsync
        /// and ReadIpAddressFromFieldbusModule.
        /// </summary>
        private const ushort IpAddressOffset = 311;
        private const ushort NetworkMaskOffset = 313;
        public const ushort GatewayOffset = 315;
        public const ushort DeviceNameOffset = 323;
        public const ushort FlagsAddress = 309;
        /// <summary>
        /// Two bytes hold the flags word; the write path resizes its buffer to this length.
        /// </summary>
        public const int FlagsReadLength = 2;
        public const int DeviceNameReadWriteLength = 30;

        public EthernetIpInfo(IFieldBusFunctions fieldBusFunctions)
        {
            FieldBusFunctions = fieldBusFunctions;
        }

        public async Task<FieldBusInfo> ReadFieldBusInformations()
        {
            var info = new FieldBusInfo();
            info.IpAddress = await ReadIpAddress();
            info.NetMask = await ReadNetworkMask();
            info.Gateway = await ReadGateway();
            info.Flags = await ReadEthernetIpFlags();
            info.DeviceName = await ReadDeviceName();
            // Casting to byte keeps only the low eight bits of the flags word, which is enough for
            // bits 3 and 4. Example: flags 0x18 sets both. When a bit is clear, the property keeps
            // its default value.
            if (FieldBusIoHandler.GetBit((byte)info.Flags, 3)) info.Bootp = FbBootp.Active;
            if (FieldBusIoHandler.GetBit((byte)info.Flags, 4)) info.Dhcp = FbDhcp.Active;
            // The common values are read last, after the EtherNet/IP-specific fields have been
            // set.
            await FieldBusFunctions.ReadCommonFieldBusInfoValues(info);
            return info;
        }

        private async Task<string> ReadDeviceName()
        {
            var readResult = await FieldBusFunctions.GetParameterAsync(DeviceNameOffset, DeviceNameReadWriteLength);
            // The fixed 30 bytes are decoded as UTF-8, then passed through CleanFieldBusString
            // before being returned.
            return Encoding.UTF8.GetString(readResult).CleanFieldBusString();
        }

        public async Task WriteSettings(FieldBusInfo fieldBusInfo)
        {
            // One 4-byte buffer is reused for all three addresses. GetAddressBytes on an IPv4
            // address returns four bytes, and they are stored reversed, so a.b.c.d goes out as d,
            // c, b, a.
            var outBytes = new byte[4];
            var ipBytes = fieldBusInfo.IpAddress.GetAddressBytes();
            outBytes[3] = Convert.ToByte(ipBytes[0]);
            outBytes[2] = Convert.ToByte(ipBytes[1]);
            outBytes[1] = Convert.ToByte(ipBytes[2]);
            outBytes[0] = Convert.ToByte(ipBytes[3]);
            await FieldBusFunctions.SetParameterAsync(IpAddressOffset, outBytes);

            var netmaskBytes = fieldBusInfo.NetMask.GetAddressBytes();
            outBytes[3] = Convert.ToByte(netmaskBytes[0]);
            outBytes[2] = Convert.ToByte(netmaskBytes[1]);
            outBytes[1] = Convert.ToByte(netmaskBytes[2]);
            outBytes[0] = Convert.ToByte(netmaskBytes[3]);
            await FieldBusFunctions.SetParameterAsync(NetworkMaskOffset, outBytes);

            var gatewayBytes = fieldBusInfo.Gateway.GetAddressBytes();
            outBytes[3] = Convert.ToByte(gatewayBytes[0]);
            outBytes[2] = Convert.ToByte(gatewayBytes[1]);
            outBytes[1] = Convert.ToByte(gatewayBytes[2]);
            outBytes[0] = Convert.ToByte(gatewayBytes[3]);
            await FieldBusFunctions.SetParameterAsync(GatewayOffset, outBytes);

            // Array.Resize keeps the first two bytes and drops the rest; both kept bytes are
            // overwritten on the next two lines.
            Array.Resize(ref outBytes, FlagsReadLength);
            // Low byte first. Example: flags 0x0118 is sent as 0x18 then 0x01.
            outBytes[0] = Convert.ToByte(fieldBusInfo.Flags & 0xFF);
            outBytes[1] = Convert.ToByte((fieldBusInfo.Flags >> 8) & 0xFF);
            await FieldBusFunctions.SetParameterAsync(FlagsAddress, outBytes);

        }

        private async Task<IPAddress> ReadIpAddress()
        {
            return await FieldBusFunctions.ReadIpAddressFromFieldbusModule(IpAddressOffset);
        }
        private async Task<IPAddress> ReadNetworkMask()
        {
            return await FieldBusFunctions.ReadIpAddressFromFieldbusModule(NetworkMaskOffset);
        }
        private async Task<IPAddress> ReadGateway()
        {
            return await FieldBusFunctions.ReadIpAddressFromFieldbusModule(GatewayOffset);
        }

        private async Task<int> ReadEthernetIpFlags()
        {
            var readResult = await FieldBusFunctions.GetParameterAsync(FlagsAddress, FlagsReadLength);
            // Inverse of the write order: byte 0 is the low byte. Example: 0x18, 0x01 decodes to
            // 0x0118, which is 280.
            return readResult[0] | (readResult[1] << 8);
        }

    }
}
