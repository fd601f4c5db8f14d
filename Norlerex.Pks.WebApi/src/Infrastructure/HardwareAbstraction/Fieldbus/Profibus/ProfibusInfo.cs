/*
 * Reads and writes Profibus settings of the fieldbus module as raw bytes through
 * IFieldBusFunctions. The data is a two-byte block holding the module address and the Profibus
 * baud rate, plus a Modbus baud-rate word that is only read. Reading fills FieldBusInfo and then
 * calls ReadCommonFieldBusInfoValues; writing sends only the address and baud-rate block.
 */
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure;
using NModbus;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Profibus
{
    public class ProfibusInfo : IReadWriteFieldBusInfo
    {
        private readonly IFieldBusFunctions FieldBusFunctions;

        public ProfibusInfo(IFieldBusFunctions fieldBusFunctions)
        {
            FieldBusFunctions = fieldBusFunctions;
        }

        public const ushort ValuesOffset = 306;
        public const int ValuesReadLength = 2;
        public const ushort ModBusBaudRateOffset = 107;
        public const int ModBusBaudRateReadLength = 2;
        public async Task<FieldBusInfo> ReadFieldBusInformations()
        {
            var info = new FieldBusInfo();

            //Read profibus adress and baudrate
            byte[] pbValues = await FieldBusFunctions.GetParameterAsync(ValuesOffset, ValuesReadLength);
            // Byte 0 is the module address and byte 1 the Profibus baud rate; WriteSettings uses
            // the same layout.
            info.ProfibusBaudrate = pbValues[1];
            info.ModulAdress = pbValues[0];
            info.ModbusBaudrate = await ReadProfibusModBusBaudRate();

            await FieldBusFunctions.ReadCommonFieldBusInfoValues(info);

            return info;
        }

        public async Task WriteSettings(FieldBusInfo fieldBusInfo)
        {
            byte[] outBytes = new byte[2];
            // Convert.ToByte throws OverflowException for values outside 0 to 255, so nothing is
            // written in that case.
            outBytes[0] = Convert.ToByte(fieldBusInfo.ModulAdress);
            outBytes[1] = Convert.ToByte(fieldBusInfo.ProfibusBaudrate);
            await FieldBusFunctions.SetParameterAsync(ValuesOffset, outBytes);
        }

        private async Task<int> ReadProfibusModBusBaudRate()
        {
            byte[] readResult = await FieldBusFunctions.GetParameterAsync(ModBusBaudRateOffset, ModBusBaudRateReadLength);
            // Low byte first, then multiplied by 100: the bytes {0x60, 0x00} give 96 × 100 = 9600.
            return (readResult[0] | (readResult[1] << 8)) * 100;
        }
    }
}
