/*
 * Declares a serializable class whose five unsigned 16-bit fields marshal in declaration order
 * with one-byte packing, giving a ten-byte unmanaged layout with no padding between Port, X, Y,
 * Width and Height.
 */
using System;

namespace Norlerex.ADS.PFCI
{
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayoutAttribute(
        System.Runtime.InteropServices.LayoutKind.Sequential,
        Pack = 1
        )]
    class SZGIShowDataStruct
    {
        /// <summary>
        /// Reordering or retyping any field shifts the marshalled byte offsets: Port sits at offset
        /// 0, X at 2, Y at 4, Width at 6 and Height at 8.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        public System.UInt16 Port;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        public System.UInt16 X;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        public System.UInt16 Y;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        public System.UInt16 Width;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        public System.UInt16 Height;
    }
}
