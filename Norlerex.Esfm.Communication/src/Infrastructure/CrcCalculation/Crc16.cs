using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Esfm.Communication.Infrastructure.CrcCalculation
{
    /// <summary>
    /// CRC-16 of the RTU frames (polynomial 0xA001 reflected, start value 0xFFFF), sent low byte first.
    /// </summary>
    public class Crc16 : ICrc16
    {
        public bool CheckCrc(IReadOnlyList<byte> receivedBytes)
        {
            if (receivedBytes.Count < 3)
            {
                return false;
            }

            var crc = Calculate(receivedBytes.Take(receivedBytes.Count - 2));
            return receivedBytes[receivedBytes.Count - 2] == (byte)crc && receivedBytes[receivedBytes.Count - 1] == (byte)(crc >> 8);
        }

        /// <summary>
        /// Returns the message followed by its two CRC bytes.
        /// </summary>
        public byte[] GetCrc(byte[] message)
        {
            var crc = Calculate(message);
            return message.Concat(new[] { (byte)crc, (byte)(crc >> 8) }).ToArray();
        }

        private static ushort Calculate(IEnumerable<byte> bytes)
        {
            ushort crc = 0xFFFF;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }

            return crc;
        }
    }
}
