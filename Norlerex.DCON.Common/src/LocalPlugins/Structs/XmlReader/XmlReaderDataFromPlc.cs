/*
 * XML read request with a file name of up to 80 characters and prefix and language of up to 20
 * each. ToString formats with the invariant culture, so its output does not vary with the
 * machine's locale.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.XmlReader
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public sealed class XmlReaderDataFromPlc
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string FileName;


        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string Prefix;


        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string Language;


        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "FileName:{0}, Prefix:{1}, Language:{2}", FileName, Prefix, Language);
    }
}
