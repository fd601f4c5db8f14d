using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs;
using System.Net;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure
{
    /// <summary>
    /// Low Level Methods to use the modtronix inrel30 fieldbus module
    /// Communication via serial UART/RS232 line
    /// All Values are 2 Bytes (WORD / Unsigned Int 16)
    /// </summary>
    public interface IFieldBusFunctions
    {
        /// <summary>
        /// Holds Undefined or None until the module has been detected.
        /// </summary>
        FieldBusTypes FieldBusType { get; }

        bool IsFieldbusModuleAvailable { get; }

        Task InitFieldBus();

        /// <summary>
        /// Reads the whole input or output block chosen by direction.
        /// </summary>
        Task<byte[]> ReadBlock(FieldBusReadDirections direction);

        Task<bool> WriteBlock(byte[] outBytes);

        /// <summary>
        /// Length is in bytes; since values are 2 byte words it should be even.
        /// </summary>
        Task<byte[]> GetParameterAsync(ushort address, ushort byteLengthToRead);

        /// <summary>
        /// Returns false when the module did not accept the write.
        /// </summary>
        Task<bool> SetParameterAsync(ushort startAddress, byte[] outBytes);

        Task ReadCommonFieldBusInfoValues(FieldBusInfo info);

        /// <summary>
        /// Reads IpAddressReadLength bytes starting at readAddress.
        /// </summary>
        Task<IPAddress> ReadIpAddressFromFieldbusModule(ushort readAddress);
    }
}
