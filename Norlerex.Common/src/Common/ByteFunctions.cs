using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Norlerex.Common
{
    /// <summary>
    /// Conversions between PLC byte buffers, strings and marshalled structures.
    /// </summary>
    public static class ByteFunctions
    {
        public static byte[] toByteArray(this string text) => Encoding.Default.GetBytes(text);

        public static byte[] StoBarray(string text) => toByteArray(text);

        public static string BarraytoS(this byte[] data) => Encoding.Default.GetString(data);

        public static string BtoS(byte value) => value.ToString(CultureInfo.InvariantCulture);

        public static string Hex(byte value) => value.ToString("X2", CultureInfo.InvariantCulture);

        public static bool IsEqualTo(this byte[] data, byte[] other) => data.SequenceEqual(other);

        /// <summary>
        /// The bytes from start up to end (exclusive); next is set to end.
        /// </summary>
        public static byte[] MidByte(byte[] data, int start, int end, ref int next)
        {
            var result = new byte[end - start];
            Array.Copy(data, start, result, 0, result.Length);
            next = end;
            return result;
        }

        public static T MidByte<T>(byte[] data, int start, ref int next) where T : struct
        {
            var size = Marshal.SizeOf(typeof(T));
            return ToStructure<T>(MidByte(data, start, start + size, ref next));
        }

        /// <summary>
        /// The marshalled bytes of a structure or of a class with a sequential or explicit layout.
        /// </summary>
        public static byte[] ToByteArray(object structure)
        {
            var size = Marshal.SizeOf(structure);
            var result = new byte[size];
            var ptr = Marshal.AllocHGlobal(size);
            try
            {
                // Mono writes nothing for a null nested field: start from zeroed memory, as .NET Framework does.
                Marshal.Copy(result, 0, ptr, size);
                Marshal.StructureToPtr(structure, ptr, false);
                Marshal.Copy(ptr, result, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return result;
        }

        /// <summary>
        /// Reads a structure from the start of the payload; a shorter payload reads as zero-filled.
        /// </summary>
        public static T ToStructure<T>(byte[] data)
        {
            var buffer = new byte[Math.Max(data.Length, Marshal.SizeOf(typeof(T)))];
            Array.Copy(data, buffer, data.Length);
            var handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        public static object ByteArrayToObject(byte[] data)
        {
            using (var stream = new MemoryStream(data))
                return new BinaryFormatter().Deserialize(stream);
        }
    }
}
