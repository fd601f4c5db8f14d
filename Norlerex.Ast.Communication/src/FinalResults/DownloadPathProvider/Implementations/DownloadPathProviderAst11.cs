/*
 * Builds the addresses of the AST11 final-result CSV files and of the page that lists them.
 * GetPathsWithDates reads the listing HTML with RegexSiteTitle and turns each link into a full
 * file address paired with the date shown next to it. The regex takes exactly one digit as the
 * file number. GetPaths, by contrast, builds file numbers 1 to 7 without looking at the page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Norlerex.Ast.Communication.FinalResults.DownloadPathProvider.Implementations
{
    public class DownloadPathProviderAst11 : IDownloadPathProvider
    {
        #region RegexExpression
        //<a class="download" href="../cgi-bin/cgiread?site=13&dlfile=/mnt/mmc/finaldata/1.csv">1.csv (11-10-2012)</a>
        public static readonly Regex RegexSiteTitle = new Regex(
            "<a class=\"download\" href=\"\\.\\./cgi-bin/cgiread\\?site=13&dlfile=/mnt/mmc/finaldata/(\\d)\\.csv\">\\d\\.csv \\((\\d+\\-\\d+\\-\\d+)\\)");
        #endregion

        /// <summary>
        /// This is the upper bound of the numbers that GetPaths emits, starting from 1.
        /// </summary>
        private const int FinalResultFileCount = 7;

        /// <summary>
        /// {0} takes the single-digit file number captured by the regex, or the loop counter in
        /// GetPaths.
        /// </summary>
        private const string PathToFinalResults = @"/cgi-bin/cgiread?site=13&dlfile=/mnt/mmc/finaldata/{0}.csv";

        private const string PathToFinalResultsSite = @"/cgi-bin/cgiread?site=-&request=13&mode=1";

        public Dictionary<string, DateTime> GetPathsWithDates(string basePath, string siteContent)
        {
            var filePathsWithDate = new Dictionary<string, DateTime>();
            // When the page has no link in the expected form, the result is an empty dictionary
            // and the caller reads no files.
            if (!RegexSiteTitle.IsMatch(siteContent))
            {
                return filePathsWithDate;
            }

            var matches = RegexSiteTitle.Matches(siteContent);
            foreach (Match match in matches)
            {
                // The relative path starts with '/', so resolving it against basePath keeps only
                // the scheme, host and port of basePath and replaces any path it has.
                var uri = new Uri(new Uri(basePath), string.Format(CultureInfo.InvariantCulture, PathToFinalResults, match.Groups[1].Value));
                // The date is parsed in the fixed day-month-year order shown by the listing.
                // A date that cannot be parsed becomes DateTime.MaxValue, which is always
                // kept by the date filter. A duplicate link makes Add throw.
                filePathsWithDate.Add(uri.ToString(), DateTime.TryParseExact(match.Groups[2].Value, "d-M-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedTime) ? parsedTime : DateTime.MaxValue);
            }

            return filePathsWithDate;
        }

        /// <summary>
        /// Always returns seven addresses, whether or not those files exist on the device.
        /// </summary>
        public List<string> GetPaths(string basePath)
        {
            var paths = new List<string>();

            for (var i = 1; i <= FinalResultFileCount; i++)
            {
                var uri = new Uri(new Uri(basePath), string.Format(CultureInfo.InvariantCulture, PathToFinalResults, i));
                paths.Add(uri.ToString());
            }

            return paths;
        }

        public string GetSitePath(string basePath)
        {
            // This address is the listing page whose content is later passed to GetPathsWithDates.
            var uri = new Uri(new Uri(basePath), PathToFinalResultsSite);
            return uri.ToString();
        }
    }
}
