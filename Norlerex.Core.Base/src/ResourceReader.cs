using System.IO;
using System.Reflection;

namespace Norlerex.Core.Base
{
    /// <summary>
    /// Reads an embedded resource by its full manifest name.
    /// </summary>
    public static class ResourceReader
    {
        public static byte[] GetBytes(string resourceName, Assembly assembly)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException($"Resource {resourceName} not found in {assembly.GetName().Name}.");
                }

                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    return memoryStream.ToArray();
                }
            }
        }

        public static string GetFile(string resourceName, Assembly assembly)
        {
            using (var reader = new StreamReader(new MemoryStream(GetBytes(resourceName, assembly))))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
