using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Norlerex.Common;
using Norlerex.DCON.Server.Infrastructure;

namespace Norlerex.DCON.Server
{
    /// <summary>Index-group, payload and type helpers of the devices.</summary>
    public static class Extensions
    {
        /// <summary>Bits 12 to 15 of an index group hold the slot: 0x3914 is slot 3, group 0x914.</summary>
        public static uint GetSlot(this uint indexGroup) => (indexGroup & 0xF000) / 0x1000;

        public static uint SlotIndependentValue(this uint indexGroup) => indexGroup & ~0xF000u;

        public static bool EqualsSlotIndependent(this uint indexGroup, uint value) => indexGroup.SlotIndependentValue() == value;

        /// <summary>
        /// Reads a PLC payload as T. The PLC packs its structures without gaps, so T must be declared
        /// with Pack = 1, and the payload must hold all of T; otherwise this throws.
        /// </summary>
        public static T ToStructureVerifyPackMode<T>(this byte[] data, string caller = "")
        {
            if (typeof(T).StructLayoutAttribute?.Pack != 1)
            {
                throw new InvalidOperationException($"[{caller}] {typeof(T).Name} is not declared with Pack = 1.");
            }

            var size = Marshal.SizeOf(typeof(T));
            if (data == null || data.Length < size)
            {
                throw new ArgumentException($"[{caller}] {typeof(T).Name} needs {size} bytes, the payload has {data?.Length ?? 0}.");
            }

            return ByteFunctions.ToStructure<T>(data);
        }

        /// <summary>Creates a T of this type through the constructor that takes the given arguments.</summary>
        public static T CreateInstance<T>(this Type type, params object[] args) => ASTFactory.CreateInstance<T>(type, args);

        public static void ForAll<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        public static byte[] ToByteArray(this object structure) => ByteFunctions.ToByteArray(structure);
    }
}
