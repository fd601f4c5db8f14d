/*
 * Cuts strings, byte arrays and char arrays at their first NUL, and reads a little-endian 16-bit
 * value from a BinaryReader by joining two bytes through a private byte-order helper. Each public
 * method catches its own exceptions, logs the message with a method tag through FormFunctions, and
 * returns a fallback instead of throwing. The fallback is an empty string for the string and
 * char-array trims, null for the byte trim, and -1 for ReadShort.
 */
using System;

namespace Norlerex.Common
{
    public static class CommonToolsExtensions
    {
        public static string Trim0(this string str)
        {
            string ttl = "Trim0(string)->";
            try
            {
                #region Trim0

                // Only the first NUL counts: "ab\0cd\0" becomes "ab". A string with no NUL is
                // returned unchanged, and a null str throws inside the try and yields
                // String.Empty.
                int nullIndex = str.IndexOf('\0');
                if (nullIndex >= 0)
                {
                    str = str.Substring(0, nullIndex);
                }
                #endregion
                return str;
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx(ttl + ex.Message, LogMessageType.Error);
                return String.Empty;
            }
        }

        public static Byte[] Trim0(this Byte[] data)
        {
            string ttl = "Trim0(byte[])->";
            try
            {
                // The copy is allocated at full length and shrunk afterwards, so one pass both
                // finds the cut point and copies the bytes before it.
                Byte[] buffer = new Byte[data.Length];

                Int32 index = 0;
                while (index < data.Length)
                {
                    if (data[index] == 0x00)
                    {
                        break;
                    }

                    buffer[index] = data[index];

                    index += 1;
                }

                // Shrinks to the number of bytes before the first zero. For {0x41, 0x42, 0x00,
                // 0x43} index stops at 2 and the result is {0x41, 0x42}. An array that starts with
                // zero gives an empty array, and one with no zero is copied whole.
                Array.Resize<Byte>(ref buffer, index);

                return buffer;
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx(ttl + ex.Message, LogMessageType.Error);
                return null;
            }
        }

        public static string Trim0(this char[] data)
        {
            try
            {
                Char[] buffer = new Char[data.Length];

                Int32 index = 0;
                while (index < data.Length)
                {
                    if (data[index] == 0x00)
                    {
                        break;
                    }

                    buffer[index] = data[index];

                    index += 1;
                }

                Array.Resize<Char>(ref buffer, index);

                return new string(buffer);
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAdd("Trim0(char[])-> " + ex.Message);
                return String.Empty;
            }
        }

        public static Int16 ReadShort(this System.IO.BinaryReader br)
        {
            try
            {
                Byte b0 = br.ReadByte();
                Byte b1 = br.ReadByte();
                // The bytes are taken in stream order and the first becomes the low byte: b0 =
                // 0x34 and b1 = 0x12 give 0x1234.
                Int64 value = FromLittleEndianBytes(new Byte[] { b0, b1 }, 0, 2);
                // unchecked lets values above 0x7FFF wrap to negatives, so 0xFFFF becomes -1, the
                // same value the catch returns when a read fails.
                return unchecked((Int16)value);
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("ReadShort-> " + ex.Message, LogMessageType.Error);
                return -1;
            }
        }

        #region Little和Big端模式转换

        /// <remarks>
        /// 小端模式
        /// ***低位字节存放在内存的低地址处，高位字节存放在内存的高地址处
        /// </remarks>
        private static Int64 FromLittleEndianBytes(Byte[] buffer, Int32 startIndex, Int32 bytesToConvert)
        {
            string ttl = "FromLittleEndianBytes->";
            try
            {
                #region FromLittleEndianBytes
                Int64 value = 0;

                // Walks the range from its last byte to its first, shifting earlier results up, so
                // buffer[startIndex] ends up as the lowest byte. For {0x34, 0x12} the loop gives
                // 0x12 and then 0x1234. With more than 8 bytes, the earliest bytes read are
                // shifted out of the Int64.
                for (Int32 count = 0; count < bytesToConvert; count++)
                {
                    value <<= 8;
                    value |= buffer[startIndex + bytesToConvert - 1 - count];
                }
                #endregion
                return value;
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx(ttl + ex.Message, LogMessageType.Error);
                return -1L;
            }
        }

        /// <remarks>
        /// 大端模式
        /// *** 高位字节存放在内存的低地址处，低位字节存放在内存的高地址处
        /// </remarks>
        private static Int64 FromBigEndianBytes(Byte[] buffer, Int32 startIndex, Int32 bytesToConvert)
        {
            string ttl = "FromBigEndianBytes->";
            try
            {
                #region FromBigEndianBytes
                Int64 value = 0;

                // Reads the range front to back, so the first byte becomes the highest: {0x12,
                // 0x34} gives 0x1234.
                for (Int32 count = 0; count < bytesToConvert; count++)
                {
                    value <<= 8;
                    value |= buffer[startIndex + count];    //与低位进行或运算
                }
                #endregion
                return value;
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx(ttl + ex.Message, LogMessageType.Error);
                return -1L;
            }
        }

        #endregion
    }
}
