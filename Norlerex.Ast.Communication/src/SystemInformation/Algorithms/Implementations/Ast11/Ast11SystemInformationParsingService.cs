/*
 * Finds script statements of the form ("#id").text("value") in a page and returns the value from
 * the first statement that contains the requested id, or an empty string when none does.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Norlerex.Ast.Communication.SystemInformation.Services.ParsingService;

namespace Norlerex.Ast.Communication.SystemInformation.Algorithms.Implementations.Ast11
{
    public class Ast11SystemInformationParsingService : ISystemInformationParsingService
    {
        private static readonly Regex RegexSiteTitle =
            new Regex(@"\(""#\w+""\).text\(""(.*)""\);");

        public string Parse(string siteContent, string systemInfoId)
        {
            if (!RegexSiteTitle.IsMatch(siteContent))
            {
                return string.Empty;
            }

            var matchCollection = RegexSiteTitle.Matches(siteContent);

            if (!matchCollection.Cast<Match>().Any(x => x.Value.Contains(systemInfoId)))
            {
                return string.Empty;
            }

            // Contains tests the whole match, so the id can also hit part of another id or a
            // value. For example, id serial in ("#serial").text("A1"); yields A1.
            return matchCollection.Cast<Match>().First(x => x.Value.Contains(systemInfoId)).Groups[1].Value;
        }
    }
}
