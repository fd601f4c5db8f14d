/*
 * Reads bracketed decimal indices out of node names or plain strings, and returns -1 when a name
 * has none.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.Infrastructure
{
    public static class OpcNameExtensions
    {
        /// <summary>
        /// Matches the first bracketed run of digits. The only group is the named "index" group, so
        /// it is also group 1; "Values[3]" yields "3".
        /// </summary>
        private static readonly Regex ArrayMemberRegex = new Regex(@"\[(?<index>\d+)\]");

        public static bool IsArrayItem(this OpcName name)
        {
            return ArrayMemberRegex.IsMatch(name.Value);
        }

        /// <summary>
        /// "Motor[12]" returns 12 and "Motor" returns -1. A digit run too large for int makes
        /// int.Parse throw OverflowException.
        /// </summary>
        public static int GetChildIndexFromName(this OpcName name)
        {
            if (!ArrayMemberRegex.IsMatch(name.Value))
            {
                return -1;
            }

            var match = ArrayMemberRegex.Match(name.Value);
            var index = match.Groups[1].Value;

            return int.Parse(index, CultureInfo.InvariantCulture);
        }

        public static int GetChildIndexFromName(this string name)
        {
            if (!ArrayMemberRegex.IsMatch(name))
            {
                return -1;
            }

            var match = ArrayMemberRegex.Match(name);
            var index = match.Groups[1].Value;

            return int.Parse(index, CultureInfo.InvariantCulture);
        }
    }
}
