using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Norlerex
{
    public static class FileSystem
    {
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        /// <summary>The UNC path a network drive ("N:\") is mapped to; the drive name where none is known.</summary>
        public static string GetUNCPathFromNetworkdrive(string driveName)
        {
            var remoteName = new StringBuilder(512);
            var length = remoteName.Capacity;
            try
            {
                if (WNetGetConnection(driveName.TrimEnd('\\'), remoteName, ref length) == 0)
                {
                    return remoteName.ToString();
                }
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
            }

            return driveName;
        }
    }
}
