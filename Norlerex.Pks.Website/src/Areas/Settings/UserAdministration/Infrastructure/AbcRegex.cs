/*
 * Builds a new Regex on each access, matching strings of only ASCII letters and digits, including
 * the empty string.
 */
using System.Text.RegularExpressions;

namespace Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure
{
    public static class AbcRegex
    {
        public static Regex Regex => new Regex(@"^[a-zA-Z0-9]*$");
    }
}
