using System.Text.RegularExpressions;

namespace Norlerex.Ast.Communication.Infrastructure.Extensions
{
    ///<summary>
    ///Extension method for a http site
    ///</summary>
    public static class HttpSiteExtensions
    {
        private static readonly Regex RegexSiteTitle =
            new Regex("(?i:<Title>\\r?\\n?(?<title>\\w+)\\s*\\r?\\n?</Title>)");

        ///<summary>
        ///Get title name. Like "TORQUE" or "TOOL28"
        ///</summary>
        public static string GetSiteTitle(this string siteContent)
        {
            if (!RegexSiteTitle.IsMatch(siteContent))
            {
                return string.Empty;
            }

            var match = RegexSiteTitle.Match(siteContent);
            return match.Groups["title"].Value;
        }
    }
}
