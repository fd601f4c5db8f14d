/*
 * Matches only ASCII letters and digits, including the empty string; each access builds a new
 * Regex.
 */
using System.Text.RegularExpressions;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure
{
    public static class AbcRegex
    {
        public static Regex Regex => new Regex(@"^[a-zA-Z0-9]*$");
    }
}
