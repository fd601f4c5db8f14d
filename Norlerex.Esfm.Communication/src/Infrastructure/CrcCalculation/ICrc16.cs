using System.Collections.Generic;

namespace Norlerex.Esfm.Communication.Infrastructure.CrcCalculation
{
    /// <summary>
    /// 16 bit cyclic redundancy check.
    /// </summary>
    public interface ICrc16
    {
        /// <summary>
        /// Check for crc error.
        /// </summary>
        /// <param name="receivedBytes">Received bytes.</param>
        /// <returns>True if valid.</returns>
        bool CheckCrc(IReadOnlyList<byte> receivedBytes);

        /// <summary>
        /// Get crc for a message.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <returns>Crc bytes.</returns>
        byte[] GetCrc(byte[] message);
    }
}
