/*
 * Exposes the embedded template ast11License.tar from the LibLicence resource folder as bytes,
 * read through ResourceReader on every property access.
 */
using Norlerex.Core.Base;

namespace Norlerex.License.Core.Properties
{
    public static class LicenseResources
    {
        private const string ResourceFolder = "Norlerex.License.Core.LibLicence.";

        public static byte[] Ast11LicenseTar
        {
            get
            {
                return ResourceReader.GetBytes($"{ResourceFolder}ast11License.tar", typeof(LicenseResources).Assembly);
            }
        }
    }
}
