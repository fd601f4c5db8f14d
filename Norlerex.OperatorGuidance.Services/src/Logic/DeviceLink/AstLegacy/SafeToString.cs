/*
 * Returns the array element at the given index with trailing spaces, tabs and line breaks and
 * leading spaces removed, or an empty string when the index lies past the end.
 */
using System;

namespace Norlerex.OperatorGuidance.Services.Logic.DeviceLink.AstLegacy
{
    static class SafeToString
    {
        public static string SafeGet(string[] array, int index)
        {
            if (array.Length < index + 1)
            {
                return string.Empty;
            }

            string value = array[index];

            string trimmedCharacters = value.TrimEnd(' ', '\t','\n','\r');
            return trimmedCharacters.TrimStart(' ');
        }
    }
}
