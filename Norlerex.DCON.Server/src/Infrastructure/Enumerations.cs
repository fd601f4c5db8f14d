/*
 * Holds the numeric ID 0x0000 for a group whose index offsets select creating, deleting or
 * creating a special device.
 */
using Norlerex.DCON.Server.LocalPlugins;

namespace Norlerex.DCON.Server.Infrastructure
{
    internal static class Enumerations
    {
        internal static class ID_0x0
        {
            public const int ID = 0x0000;

            public enum IndexOffset
            {
                CreateDevice = 0x0001,
                DeleteDevice = 0x0002,
                CreateSpecialDevice = 0x0003
            }
        }
    }
}
