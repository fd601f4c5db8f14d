/*
 * Maps process I/O onto single fieldbus registers. Inputs are four status bits in the low byte of
 * register 1000, and outputs go to one register each for angle, distance and Z. Output writes are
 * skipped when the values equal the last ones written, unless forced. The static bit helpers are
 * also used by the settings gateway to edit flag bytes.
 */
using System;
using System.Buffers;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs;
using static Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure.FieldBusFunctions;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure
{
    public class FieldBusIoHandler : IFieldBusIoHandler
    {
        /// <summary>
        /// Last outputs written in full; null until the first complete write.
        /// </summary>
        private FieldbusOutputs? OldOutData = null;

        private readonly IFieldBusFunctions FieldBus;

        private const ushort ReadAddress = 1000;
        private const ushort WriteAddressHeartBeat = 2002;
        private const ushort WriteAddressAngle = 2003;
        private const ushort WriteAddressDistance = 2004;
        private const ushort WriteAddressZ = 2005;

        public FieldBusIoHandler(IFieldBusFunctions fieldBus)
        {
            FieldBus = fieldBus;
        }

        public async Task WriteFieldBusOutputs(FieldbusOutputs outputs, bool force)
        {
            if (FieldBus == null)
                return;

            // The non-short-circuit | still evaluates the comparison, and either a change or force
            // triggers all three writes. OldOutData is updated only after all three succeed, so a
            // failed write is retried on the next call.
            if (OldOutData != outputs | force)
            {
                await WritePositionValue(outputs.Angle, WriteAddressAngle);
                await WritePositionValue(outputs.Distance, WriteAddressDistance);
                await WritePositionValue(outputs.Z, WriteAddressZ);

                OldOutData = outputs;
            }
        }

        public async Task<FieldbusInputs> ReadFieldBusInputs()
        {
            // Two bytes are one register, and only its first byte is decoded, bits 0 to 3.
            var outBytes = await FieldBus.GetParameterAsync(ReadAddress, 2);
            var readResult = outBytes[0];

            return new FieldbusInputs
            {
                Heartbeat = GetBit(readResult, 0),
                IoLed = GetBit(readResult, 1),
                NioLed = GetBit(readResult, 2),
                ReadyLed = GetBit(readResult, 3)
            };
        }


        public async Task WriteHeartBeat(bool heartBeatValue)
        {
            var outBytes = new byte[2];
            if (!heartBeatValue)
                outBytes[0] = SetBit(0, 0);

            await FieldBus.SetParameterAsync(WriteAddressHeartBeat, outBytes);
        }

        /// <summary>
        /// The ushort becomes two host-order bytes, exactly one register.
        /// </summary>
        private async Task WritePositionValue(ushort value, ushort writeAddress)
        {
            byte[] outBytes = BitConverter.GetBytes(value);
            await FieldBus.SetParameterAsync(writeAddress, outBytes);
        }


        /// <summary>
        /// Example: with 0x0A, bit 1 gives true and bit 2 gives false.
        /// </summary>
        public static bool GetBit(byte b, int bitNumber)
        {
            return (b & (1 << bitNumber)) > 0;
        }

        /// <summary>
        /// Accepts only bits 0 to 7 and throws InvalidOperationException for larger numbers.
        /// SetBit(0x01, 3) returns 0x09.
        /// </summary>
        public static byte SetBit(byte b, byte bitNumber)
        {
            if (bitNumber < 8)
            {
                return (byte)(b | (byte)(1 << bitNumber));
            }

            throw new InvalidOperationException(
                string.Format(
                    "Der Wert für BitNumber {0} war nicht im zulässigen Bereich! (BitNumber = (min)0 - (max)7)",
                    bitNumber));
        }

        /// <summary>
        /// Same range rule as SetBit; ClearBit(0x0F, 3) returns 0x07.
        /// </summary>
        public static byte ClearBit(byte b, byte bitNumber)
        {
            if (bitNumber < 8)
            {
                return (byte)(b & ~(byte)(1 << bitNumber));
            }

            throw new InvalidOperationException(
                string.Format(
                    "Der Wert für BitNumber {0} war nicht im zulässigen Bereich! (BitNumber = (min)0 - (max)7)",
                    bitNumber));
        }
    }
}
