/*
 * Reads and writes registry string values by joining root and subkey with a backslash into the key
 * path used by the static Registry calls.
 */
using System.Globalization;
using Microsoft.Win32;

namespace Norlerex.DrariNo.Integration.Infrastructure.Registry
{
    public class RegistryService : IRegistryService
    {
        public void WriteStringValue(string root, string subkey, string key, string value)
        {
            Microsoft.Win32.Registry.SetValue(CreatePath(root, subkey), key, value);
        }

        public string ReadStringValue(string root, string subkey, string key, string defaultValue)
        {
            // GetValue returns null when the key path does not exist and returns the default when
            // only the value name is missing, so both cases yield defaultValue; other values are
            // turned into text by ToString.
            return Microsoft.Win32.Registry.GetValue(CreatePath(root, subkey), key, defaultValue)?.ToString() ?? defaultValue;
        }

        private static string CreatePath(string root, string subkey)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", root, subkey);
        }
    }
}
