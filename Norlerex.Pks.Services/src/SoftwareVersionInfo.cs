/*
 * Exposes a fixed version number string through a static property.
 */
namespace Norlerex.Pks.Services
{
    public class SoftwareVersionInfo
    {
        public static string VersionNumber { get => "2022.09"; }
    }
}
