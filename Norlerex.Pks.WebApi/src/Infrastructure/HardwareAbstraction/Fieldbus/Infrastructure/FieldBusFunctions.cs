/*
 * Talks Modbus RTU over a serial port to the fieldbus module, offering register-level reads and
 * writes plus helpers that decode the module's identity data. InitFieldBus must run first: it
 * enables the UART, opens the port and creates ModbusSerialMaster, which every read and write
 * uses. It then reads the bus type to set FieldBusType and IsFieldbusModuleAvailable. The two
 * static helpers convert between byte buffers and 16-bit registers in host byte order, and byte
 * counts are rounded up to whole registers.
 */
using System;
using System.Buffers;
using System.IO;
using System.IO.Abstractions;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Norlerex.Pks.Infrastructure.OperatingSystem.Shell;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs;
using NModbus;
using NModbus.Logging;
using NModbus.Serial;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure
{
    public class FieldBusFunctions : IFieldBusFunctions
    {
        public FieldBusFunctions(IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
        }

        public FieldBusTypes FieldBusType { get; private set; } = FieldBusTypes.Undefined;
        /// <summary>
        /// Modbus unit id sent with every request; defaults to 2.
        /// </summary>
        public byte SlaveAddress { get; set; } = 2;
        private readonly IFileSystem FileSystem;

        public bool IsFieldbusModuleAvailable { get; private set; }

        /// <summary>
        /// Reads enough holding registers to cover the byte count, rounding up, so the result can
        /// be one byte longer than asked: 5 bytes reads 3 registers and returns 6 bytes. Counts
        /// above 128 throw before any bus traffic.
        /// </summary>
        public async Task<byte[]> GetParameterAsync(ushort address, ushort byteLengthToRead)
        {
            if (byteLengthToRead > FieldbusMaximumReadDataSize)
            {
                throw new InvalidReadSizeException("[GetParameterAsync] ERROR: too many values to read.");
            }

            ushort[] drivingInputRegisters = await ModbusSerialMaster.ReadHoldingRegistersAsync(SlaveAddress,
                address, (ushort)Math.Ceiling((double)byteLengthToRead / 2));

            return UShortArrayToByteArray(drivingInputRegisters);
        }

        /// <summary>
        /// Payloads of up to 123 bytes are sent as one multiple-register write and return true.
        /// Larger ones return false and nothing is written. An odd length is padded with a zero
        /// byte in its last register.
        /// </summary>
        public async Task<bool> SetParameterAsync(ushort startAddress, byte[] outBytes)
        {
            if (outBytes.Length <= FieldbusMaximumWriteSize)
            {
                ushort[] drivingInputRegisters = ByteArrayToUShortArray(outBytes);


                await ModbusSerialMaster.WriteMultipleRegistersAsync(SlaveAddress, startAddress, drivingInputRegisters);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads a fixed block of 64 input registers, 128 bytes, from the inputs or outputs base
        /// address; any other direction reads from address 0.
        /// </summary>
        public async Task<byte[]> ReadBlock(FieldBusReadDirections direction)
        {
            var address = direction switch
            {
                FieldBusReadDirections.Inputs => InputAddressFix,
                FieldBusReadDirections.Outputs => OutputAddressFix,
                _ => 0
            };

            ushort[] drivingInputRegisters = await ModbusSerialMaster.ReadInputRegistersAsync(SlaveAddress,
                (ushort)address, 64);
            
            return UShortArrayToByteArray(drivingInputRegisters);
        }

        public async Task<bool> WriteBlock(byte[] outBytes)
        {
            ushort[] drivingInputRegisters = ByteArrayToUShortArray(outBytes);


            await ModbusSerialMaster.WriteMultipleRegistersAsync(SlaveAddress, OutputAddressFix, drivingInputRegisters);

            return false;
        }


        public async Task ReadCommonFieldBusInfoValues(FieldBusInfo info)
        {
            info.SerialNumber = await ReadModuleSerialNumber();
            info.FirmwareVersion = await ReadModuleFirmwareVersion();
            info.HardwareVersion = await ReadModuleHardwareVersion();
        }

        /// <summary>
        /// Assembles the first four bytes as a little-endian value: bytes [0x78, 0x56, 0x34, 0x12]
        /// give 0x12345678.
        /// </summary>
        private async Task<long> ReadModuleSerialNumber()
        {
            var readResult = await GetParameterAsync(FieldbusConstants.SerialNumberAddress, FieldbusConstants.SerialnumberReadLength);
            long revertedResult = readResult[3];
            revertedResult <<= 8;
            revertedResult += readResult[2];
            revertedResult <<= 8;
            revertedResult += readResult[1];
            revertedResult <<= 8;
            revertedResult += readResult[0];
            return revertedResult;
        }

        private async Task<int[]> ReadModuleFirmwareVersion()
        {
            var readResult = await GetParameterAsync(FieldbusConstants.FirmwareVersionAddress, FieldbusConstants.FirmwareVersionReadLength);
            // Each returned byte becomes one version part.
            return readResult.Select(x => (int)x).ToArray();
        }

        private async Task<int> ReadModuleHardwareVersion()
        {
            var readResult = await GetParameterAsync(FieldbusConstants.HardwareVersionAddress, FieldbusConstants.HardwareVersionReadLength);
            return readResult[0];
        }


        /// <summary>
        /// The bytes are reversed before the address is built, so a read of [4, 3, 2, 1] yields
        /// 1.2.3.4. The IPAddress constructor accepts only 4 or 16 bytes and throws on any other
        /// length.
        /// </summary>
        public async Task<IPAddress> ReadIpAddressFromFieldbusModule(ushort readAddress)
        {
            byte[] ipBytes = await GetParameterAsync(readAddress, FieldbusConstants.IpAddressReadLength);
            Array.Reverse(ipBytes);
            return new IPAddress(ipBytes);
        }

        /// <summary>
        /// Copies the raw bytes into ceil(length / 2) registers in host byte order. With 3 bytes
        /// the array has 2 elements, and the unfilled byte of the second one stays zero.
        /// </summary>
        public static ushort[] ByteArrayToUShortArray(byte[] data)
        {
            var intData = new ushort[(int)Math.Ceiling(data.Length / 2.0)];
            Buffer.BlockCopy(data, 0, intData, 0, data.Length);
            return intData;
        }

        /// <summary>
        /// Copies both bytes of every register in host byte order, so n registers yield 2n bytes.
        /// </summary>
        public static byte[] UShortArrayToByteArray(ushort[] data)
        {
            var length = Buffer.ByteLength(data);
            var returnValue = new byte[length];
            Buffer.BlockCopy(data, 0, returnValue, 0, length);
            return returnValue;
        }

        /// <summary>
        /// The order matters: the UART is enabled before the port opens, and the type read needs
        /// the master that OpenFieldbusPort creates. When the type read returns None or Undefined,
        /// IsFieldbusModuleAvailable is left unchanged, which is false unless an earlier call set
        /// it.
        /// </summary>
        public async Task InitFieldBus()
        {
            await ActivateUart1();


            // Open the serial port
            if (!OpenFieldbusPort())
            {
                IsFieldbusModuleAvailable = false;
                return;
            }

            FieldBusType = await GetFieldBusType();

            if (FieldBusType == FieldBusTypes.None || FieldBusType == FieldBusTypes.Undefined)
            {
                return;
            }

            IsFieldbusModuleAvailable = true;
        }

        /// <summary>
        /// Skips the write when the shell check already reports the port. Otherwise it writes the
        /// activation string to the slot file, which must already exist because it is opened with
        /// FileMode.Open.
        /// </summary>
        private async Task ActivateUart1()
        {
            if (await CheckIfUartPortAlreadyOpen()) return;

            await using StreamWriter txtWriter = new StreamWriter(FileSystem.File.Open(UartActivationPathFile, FileMode.Open));
            await txtWriter.WriteAsync(UartActivationValue);
        }

        /// <summary>
        /// Runs setserial through bash for the configured port and treats any output containing
        /// "UART", ignoring case, as already active.
        /// </summary>
        private static async Task<bool> CheckIfUartPortAlreadyOpen()
        {
            var uartActivationCheck = $"setserial -g {FieldBusHardwareSettings.SerialPort} | grep {FieldBusHardwareSettings.SerialPort}";

            var shellHelper = new ShellHelper();
            var result = await shellHelper.BashCommandWithResultOutput(uartActivationCheck);
            return result.Contains(UartActivationCheckValue, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Opens the port with even parity and one stop bit, then wraps it in an RTU transport set
        /// up with the retry and timeout settings. ModbusSerialMaster is assigned only after all of
        /// that. SerialPort.Open throws when the port cannot be opened, so the IsOpen check is a
        /// second guard.
        /// </summary>
        private bool OpenFieldbusPort()
        {
            var port = new SerialPort(FieldBusHardwareSettings.SerialPort)
            {
                BaudRate = FieldBusHardwareSettings.BaudRate,
                DataBits = FieldBusHardwareSettings.DataBits,
                StopBits = StopBits.One,
                Parity = Parity.Even
            };
            port.Open();

            if (!port.IsOpen)
            {
                return false;
            }

            IModbusFactory modbusFactory = new ModbusFactory(logger: new ConsoleModbusLogger(LoggingLevel.Critical));
            var modbusTransport = modbusFactory.CreateRtuTransport(new SerialPortAdapter(port));
            modbusTransport.Retries = FieldBusHardwareSettings.Retries;
            modbusTransport.WaitToRetryMilliseconds = FieldBusHardwareSettings.WaitToRetryMilliseconds;

            modbusTransport.WriteTimeout = FieldBusHardwareSettings.WriteTimeout;
            modbusTransport.ReadTimeout = FieldBusHardwareSettings.ReadTimeout;
            ModbusSerialMaster = modbusFactory.CreateMaster(modbusTransport);

            return true;
        }

        /// <summary>
        /// Reads the single register at 59 and casts its first byte to FieldBusTypes; the second
        /// byte is ignored.
        /// </summary>
        private async Task<FieldBusTypes> GetFieldBusType()
        {
            const ushort moduleFieldbusTypeReadAddress = 59;
            var readResult = await GetParameterAsync(moduleFieldbusTypeReadAddress, 2);
            return (FieldBusTypes)readResult[0];
        }

        /// <summary>
        /// Null until OpenFieldbusPort succeeds, so any read or write before InitFieldBus fails.
        /// </summary>
        public IModbusSerialMaster ModbusSerialMaster;
        /// <summary>
        /// Byte limits: SetParameterAsync checks the write limit and GetParameterAsync checks the
        /// read limit below it.
        /// </summary>
        public const int FieldbusMaximumWriteSize = 123;
        public const int FieldbusMaximumReadDataSize = 128;

        private const ushort InputAddressFix = 1000;
        private const ushort OutputAddressFix = 2002;

        private const string UartActivationPathFile = "/sys/devices/bone_capemgr.9/slots";
        private const string UartActivationValue = "BB-UART1";
        private const string UartActivationCheckValue = "UART";
    }
}
