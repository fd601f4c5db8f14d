/*
 * String helpers for trimming a database suffix, capitalising a first letter and cleaning strings
 * padded with zero bytes.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Extensions;

using System;
using System.Text;

public static class StringExtensions
{
    /// <summary>
    /// The match ignores case, so "MainDB" gives "Main" and "data.db" gives "data.".
    /// </summary>
    public static string RemoveDbSuffix(this string theString)
    {
        return theString.EndsWith("db", StringComparison.InvariantCultureIgnoreCase) ?
            theString.Substring(0, theString.Length - "db".Length)
            : theString;
    }

    /// <summary>
    /// "inputValue" gives "InputValue"; null and empty strings are returned unchanged.
    /// </summary>
    public static string ToUpperFirstChar(this string theString)
    {
        return string.IsNullOrEmpty(theString) ? theString : char.ToUpperInvariant(theString[0]) + theString.Substring(1);
    }

    public static string CleanFieldBusString(this string theString)
    {
        if (string.IsNullOrEmpty(theString))
        {
            return theString;
        }

        // Zero bytes are stripped first and whitespace afterwards, so "AB \0\0" yields "AB".
        var bytes = Encoding.UTF8.GetBytes(theString);

        // skip trailing zero bytes (0x00)
        var offset = bytes.Length - 1;
        while (offset >= 0 && bytes[offset] == 0)
            offset--;

        // An all-zero string leaves offset at -1, giving an empty array and an empty result.
        var cleanBytes = new byte[offset + 1];
        Array.Copy(bytes, 0, cleanBytes, 0, offset + 1);

        var filteredString = Encoding.UTF8.GetString(cleanBytes);
        return filteredString.TrimEnd();
    }
}
