using System;
using System.Text;

namespace Norlerex.Pks.WebApi.Infrastructure.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Removes only the last two characters, in any case. For example "Pks.db" becomes "Pks."
        /// with the dot kept, and "Pksdb" becomes "Pks".
        /// </summary>
        public static string RemoveDbSuffix(this string theString)
        {
            return theString.EndsWith("db", StringComparison.InvariantCultureIgnoreCase)
                ? theString.Substring(0, theString.Length - "db".Length)
                : theString;
        }

        /// <summary>
        /// Strips trailing NUL bytes first and then trailing whitespace; NULs in the middle of the
        /// string are left as they are.
        /// </summary>
        public static string CleanFieldBusString(this string theString)
        {
            // remove endofstring nulls whitespaces (eg. fieldbus data fields are filled up with notprintable nulls at the end and spaces at the end)
            if (string.IsNullOrEmpty(theString)) return theString;

            byte[] bytes = Encoding.UTF8.GetBytes(theString);
            var i = bytes.Length - 1;
            while (i >= 0 && bytes[i] == 0) --i;
            // When the string is all NULs, i ends at -1, so the copy length is 0 and the result is
            // an empty string.
            byte[] bytesWithoutTrailingNuls = new byte[i + 1];
            Array.Copy(bytes, bytesWithoutTrailingNuls, i + 1);
            string withoutTrailingNuls = Encoding.UTF8.GetString(bytesWithoutTrailingNuls);
            return withoutTrailingNuls.TrimEnd();
        }
    }
}
