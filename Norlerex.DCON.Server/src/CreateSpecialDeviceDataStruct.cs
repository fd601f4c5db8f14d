using System.Runtime.InteropServices;

namespace Norlerex.DCON.Server
{
    /// <summary>
    /// Create data of a special device (group 0, offset 3): the plug-in's name, then the address
    /// of the device it talks to.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct CreateSpecialDeviceDataStruct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string DeviceName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string IP;

        public int Port;
    }
}
