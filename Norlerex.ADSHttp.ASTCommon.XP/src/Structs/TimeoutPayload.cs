/*
 * A single 4-byte signed timeout, placed after the fieldbus settings in FieldBusSettingsPayload.
 */
using System;

namespace Norlerex.ADSHttp.ASTCommon.XP.Structs
{
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct TimeoutPayload
    {
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
      public int Timeout;
    }
}
