using System.IO;
using System.Reflection;

namespace Norlerex.Common
{
    public static class Tools
    {
        /// <summary>
        /// Folder of the started program, without a trailing separator.
        /// </summary>
        public static string ApplicationPath =>
            Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
    }
}
