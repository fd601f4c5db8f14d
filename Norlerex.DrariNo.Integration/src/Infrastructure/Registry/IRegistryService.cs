using System.Linq;
using Microsoft.Win32;

namespace Norlerex.DrariNo.Integration.Infrastructure.Registry
{
    /// <summary>
    /// Abstraction of registry interaction.
    /// </summary>
    public interface IRegistryService
    {

        /// <summary>
        /// Writes a string value into the registry.
        /// </summary>
        void WriteStringValue(string root, string subkey, string key, string value);


        /// <summary>
        /// Reads a string value from the registry.
        /// </summary>
        string ReadStringValue(string root, string subkey, string key, string defaultValue);
    }
}
