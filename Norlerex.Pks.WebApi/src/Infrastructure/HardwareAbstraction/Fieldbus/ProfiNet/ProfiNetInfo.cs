/*
 * Reads and writes ProfiNet settings of the fieldbus module as raw parameter blocks at fixed
 * offsets through IFieldBusFunctions. ReadFieldBusInformations fills a FieldBusInfo from fixed
 * text fields, length-prefixed station name and type, and three address fields, then hands it to
 * ReadCommonFieldBusInfoValues. WriteSettings writes back only the three addresses and the station
 * name, in the order address, mask, gateway, name length, name. Each step awaits the previous one,
 * so parameter accesses never overlap.
 */
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.Extensions;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure;
using NModbus;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.ProfiNet
{
    public class ProfiNetInfo : IReadWriteFieldBusInfo
    {
        private readonly IFieldBusFunctions FieldBusFunctions;

        public ProfiNetInfo(IFieldBusFunctions fieldBusFunctions)
        {
            FieldBusFunctions = fieldBusFunctions;
        }

        /// <summary>
        /// The three address offsets are shared by the read and write paths, so changing one moves
        /// both.
        /// </summary>
        const ushort IpAddressOffset = 583;
        const ushort NetworkMaskOffset = 585;
        const ushort GatewayOffset = 587;

        const ushort DeviceTypeOffset = 559;
        const int DeviceTypeReadLength = 20;

        const ushort OrderNumberOffset = 573;
        const int OrderNumberReadLength = 20;
        /// <summary>
        /// Station name and type are each stored as a 2-byte length, read first, followed by that
        /// many bytes of text at the separate text offset.
        /// </summary>
        const int StationNameLengthOffset = 315;
        const ushort StationNameLengthReadLength = 2;
        const ushort StationNameOffset = 317;
        const ushort StationTypeLengthOffset = 437;
        const int StationTypeLengthReadLength = 2;
        const ushort StationTypeOffset = 439;

        public async Task<FieldBusInfo> ReadFieldBusInformations()
        {
            var info = new FieldBusInfo();

            // The reads run strictly one after another; an exception in any of them propagates,
            // and no partly filled info is returned.
            info.DeviceType = await ReadProfiNetDeviceType();
            info.OrderNumber = await ReadProfiNetOrderNumber();
            info.StationName = await ReadProfiNetStationName();
            info.StationType = await ReadProfiNetStationType();

            info.IpAddress = await ReadIpAddress();
            info.NetMask = await ReadNetworkMask();
            info.Gateway = await ReadGateway();


            // This runs last, so it receives the object with the ProfiNet-specific fields already
            // set.
            await FieldBusFunctions.ReadCommonFieldBusInfoValues(info);

            return info;
        }

        public async Task WriteSettings(FieldBusInfo fieldBusInfo)
        {
            // Only IPv4 addresses fit these fields, because WriteIpAddressField uses indexes 0 to
            // 3 of the byte list.
            await WriteIpAddressField(fieldBusInfo.IpAddress.GetAddressBytes(), IpAddressOffset);
            await WriteIpAddressField(fieldBusInfo.NetMask.GetAddressBytes(), NetworkMaskOffset);
            await WriteIpAddressField(fieldBusInfo.Gateway.GetAddressBytes(), GatewayOffset);
            // The length is written from the unpadded name before WriteStationName may append a
            // space, so for an odd-length name the stored length is one less than the bytes
            // written.
            await WriteStationNameLength(fieldBusInfo);
            await WriteStationName(fieldBusInfo);
        }

        private async Task WriteIpAddressField(IReadOnlyList<byte> ipBytes, ushort addressOffset)
        {
            byte[] outBytes = new byte[4];
            outBytes[0] = ipBytes[3];
            outBytes[1] = ipBytes[2];
            outBytes[2] = ipBytes[1];
            outBytes[3] = ipBytes[0];
            await FieldBusFunctions.SetParameterAsync(addressOffset, outBytes);
        }

        private async Task WriteStationNameLength(FieldBusInfo fieldBusInfo)
        {
            byte[] outBytes = new byte[2];
            var length = fieldBusInfo.StationName.Length;
            // Low byte first: a 300-character name gives the length 0x012C, written as {0x2C,
            // 0x01}.
            outBytes[0] = Convert.ToByte(length & 0xFF);
            outBytes[1] = Convert.ToByte((length >> 8) & 0xFF);
            await FieldBusFunctions.SetParameterAsync(StationNameLengthOffset, outBytes);
        }

        private async Task WriteStationName(FieldBusInfo fieldBusInfo)
        {
            // The padding changes the caller's FieldBusInfo, so after WriteSettings its
            // StationName keeps the added space. For example, a 9-character name becomes 10
            // characters.
            if (fieldBusInfo.StationName.Length % 2 != 0)
                fieldBusInfo.StationName += " "; //pad to the right otherwise nulls will be appended to the array
            byte[] stationNameBytes = Encoding.UTF8.GetBytes(fieldBusInfo.StationName);
            await FieldBusFunctions.SetParameterAsync(StationNameOffset, stationNameBytes);
        }

        private async Task<string> ReadProfiNetDeviceType()
        {
            byte[] readResult = await FieldBusFunctions.GetParameterAsync(DeviceTypeOffset, DeviceTypeReadLength);
            // A fixed 20-byte field; the decoded text is passed through CleanFieldBusString before
            // it is returned.
            return Encoding.UTF8.GetString(readResult).CleanFieldBusString();
        }

        private async Task<string> ReadProfiNetOrderNumber()
        {
            byte[] readResult = await FieldBusFunctions.GetParameterAsync(OrderNumberOffset, OrderNumberReadLength);
            return Encoding.UTF8.GetString(readResult).CleanFieldBusString();
        }

        private async Task<string> ReadProfiNetStationName()
        {
            //Lese Länge des Stationsnamen aus
            byte[] readLengthResult = await FieldBusFunctions.GetParameterAsync(StationNameLengthOffset, StationNameLengthReadLength);
            // Read in host byte order, which on a little-endian host matches the low-byte-first
            // layout that WriteStationNameLength writes. A stored {0x0A, 0x00} makes the next call
            // read 10 bytes of name.
            ushort readLength = BitConverter.ToUInt16(readLengthResult, 0);

            //Lese StationNamen aus
            byte[] readResult = await FieldBusFunctions.GetParameterAsync(StationNameOffset, readLength);
            return Encoding.UTF8.GetString(readResult).CleanFieldBusString();
        }

        private async Task<string> ReadProfiNetStationType()
        {
            //Lese Länge des Stationstypes aus
            byte[] readLengthResult = await FieldBusFunctions.GetParameterAsync(StationTypeLengthOffset, StationTypeLengthReadLength);
            // Same length-then-text scheme as the station name, but this class has no write path
            // for it.
            ushort stationTypeLength = BitConverter.ToUInt16(readLengthResult, 0);

            //Lese StationTypes aus
            byte[] readResult = await FieldBusFunctions.GetParameterAsync(StationTypeOffset, stationTypeLength);
            return Encoding.UTF8.GetString(readResult).CleanFieldBusString();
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
    }
}
