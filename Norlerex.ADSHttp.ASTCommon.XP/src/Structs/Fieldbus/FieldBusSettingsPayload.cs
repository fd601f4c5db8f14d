/*
 * The 80-byte fieldbus settings directly followed by the 4-byte timeout, 84 bytes with no padding.
 */
using System;

namespace Norlerex.ADSHttp.ASTCommon.XP.Structs.Fieldbus
{
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct FieldBusSettingsPayload
    {
        public FieldBusSettings FieldBusSettings;
        public TimeoutPayload TimeOutPayload;
    }
}
