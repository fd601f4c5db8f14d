using Norlerex.Core.Base;

namespace Norlerex.License.Wpf.Resources
{
    /// <summary>
    /// The language table of the licence activation window (CSV text).
    /// </summary>
    public static class LicenseWpfResources
    {
        public static byte[] LicenseWpfLanguage => ResourceReader.GetBytes("Norlerex.License.Wpf.Resources.LicenseWpfLanguage.xlsx", typeof(LicenseWpfResources).Assembly);
    }
}
