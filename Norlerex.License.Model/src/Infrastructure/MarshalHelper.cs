/*
 * Moves bytes between managed arrays and unmanaged HGlobal memory, rethrowing failures as
 * MarshalHelperException. Blocks from the two allocating methods are not freed here; the caller
 * owns them and releases them with Marshal.FreeHGlobal.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Norlerex.License.Model.Exceptions;

namespace Norlerex.License.Model.Infrastructure
{
    public static class MarshalHelper
    {
        public static IntPtr GetPointerFromForwardedString(string toConvert)
        {
            try
            {
                // Writes ASCII bytes with no terminating zero, so the block is exactly the
                // string's length; non-ASCII characters become '?'.
                byte[] valueasbytes = Encoding.ASCII.GetBytes(toConvert);
                IntPtr p = Marshal.AllocHGlobal(valueasbytes.Length);
                Marshal.Copy(valueasbytes, 0, p, valueasbytes.Length);
                return p;
            }
            catch (Exception ex)
            {
                throw new MarshalHelperException("GetPointerFromForwardedString", ex);
            }
        }

        public static IntPtr GetEmptyPointer(int size)
        {
            try
            {
                return Marshal.AllocHGlobal(size);
            }
            catch (Exception)
            {
                throw new MarshalHelperException("Marshal.AllocHGlobal failed.");
            }
        }

        public static byte[] GetBytesFromPointer(IntPtr value, int size)
        {
            try
            {
                // The caller must ensure that size bytes are readable at value.
                byte[] result = new byte[size];
                Marshal.Copy(value, result, 0, size);
                return result;
            }
            catch (Exception)
            {
                throw new MarshalHelperException("GetBytesFromPointer: Marshal.Copy failed.");
            }
        }

        public static void CopyByteArrayToPointer(byte[] value, IntPtr target, int size)
        {
            // Nothing is wrapped here: Marshal's own exceptions reach the caller.
            Marshal.Copy(value, 0, target, size);
        }
    }
}
