/*
 * Addresses and read lengths for fieldbus module identity data: serial number, firmware and
 * hardware versions, plus the IP address length; three lengths are int, the IP length ushort.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs
{
    public static class FieldbusConstants
    {
        public const ushort SerialNumberAddress = 2;

        public const int SerialnumberReadLength = 4;

        public const ushort FirmwareVersionAddress = 20;

        public const int FirmwareVersionReadLength = 8;

        public const ushort HardwareVersionAddress = 5;

        public const int HardwareVersionReadLength = 2;

        public const ushort IpAddressReadLength = 4;
    }
}
