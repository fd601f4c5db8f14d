/*
 * Reads one array element, giving an empty string when the index is past the end. It strips
 * trailing spaces, tabs, CR and LF and leading spaces, so " 1.5\r\n" becomes "1.5".
 */
using System;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.AstLinks
{
    internal static class SafeToString
    {
        public static string SafeGet(string[] array, int index)
        {
            if(array.Length < index + 1)
            {
                return string.Empty;
            }
            var value = array[index];
            var safer = value.TrimEnd(new[] { ' ', '\t', '\n', '\r' });
            return safer.TrimStart(' ');
        }
    }
}
