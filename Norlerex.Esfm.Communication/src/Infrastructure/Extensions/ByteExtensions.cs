/*
 * Converts between integers and big-endian bytes: splits shorts into high and low bytes and ints
 * or uints into two-byte words, rebuilds shorts and ints from big-endian arrays, and tests single
 * bits.
 */
namespace Norlerex.Esfm.Communication.Infrastructure.Extensions;

/// <summary>
/// Bytes extensions
/// </summary>
public static class ByteExtensions
{
    public static byte HighByte(this short value) => (byte) ((value & 0xFF00) >> 8);

    public static byte LowByte(this short value) => (byte) value;

    /// <summary>
    /// Place 0 is the least significant bit; for example value 0x05 with place 2 masks 0x04 and
    /// returns true.
    /// </summary>
    public static bool GetBit(this byte value, byte place)
    {
        var intValue = (short) (1 << place);
        return (value & intValue) > 0;
    }

    public static short GetShort(this byte[] bytes)
    {
        // Any length other than two returns short.MinValue instead of decoding.
        if (bytes.Length != 2)
        {
            return short.MinValue;
        }
        // The first byte is the high byte: {0x12, 0x34} gives 0x1200 plus 0x34, which is 0x1234.
        var result = (short) (bytes[0] << 8);
        result += bytes[1];
        return result;
    }

    public static int GetInt(this byte[] bytes)
    {
        if (bytes.Length != 4)
        {
            return int.MinValue;
        }
        // Reverses the caller's array in place so BitConverter on a little-endian host reads it as
        // big-endian.
        Array.Reverse(bytes);
        return BitConverter.ToInt32(bytes, 0);
    }

    public static byte[] LowWord(this int number)
    {
        // For example, 0x12345678 gives {0x56, 0x78}, in big-endian order.
        var lowWord = (short) (number & 0xFFFF);
        var result = BitConverter.GetBytes(lowWord);
        Array.Reverse(result);
        return result;
    }

    public static byte[] HighWord(this int number)
    {
        // For example 0x12345678 gives {0x12, 0x34}.
        var highWord = (short) ((number & 0xFFFF_0000) >> 16);
        var result = BitConverter.GetBytes(highWord);
        Array.Reverse(result);
        return result;
    }

    public static byte[] HighWord(this uint number)
    {
        var highWord = (short) ((number & 0xFFFF_0000) >> 16);
        var result = BitConverter.GetBytes(highWord);
        Array.Reverse(result);
        return result;
    }

    public static byte[] LowWord(this uint number)
    {
        var lowWord = (short) (number & 0xFFFF);
        var result = BitConverter.GetBytes(lowWord);
        Array.Reverse(result);
        return result;
    }
}
