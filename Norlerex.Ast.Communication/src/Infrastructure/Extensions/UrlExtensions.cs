using System.Text;
using System.Text.RegularExpressions;

namespace Norlerex.Ast.Communication.Infrastructure.Extensions
{
    ///<summary>
    ///Extension methods for Url
    ///</summary>
    public static class UrlExtensions
    {
        private static readonly Regex RegexHttpStart = new Regex("http(s)*://");

        private const string UrlSeparator = "/";

        ///<summary>
        ///Returns address with http:// if missing.
        ///Appends the relative path after a first / if missing or before path if it starts with /
        /// </summary>
        public static string HttpUrlWithPath(this string address, string relativePath)
        {
            var urlBuilder = new StringBuilder();

            if (!RegexHttpStart.IsMatch(address))
            {
                urlBuilder.Append("http://");
            }

            urlBuilder.Append(address);

            if (!string.IsNullOrWhiteSpace(address) && !address.EndsWith(UrlSeparator))
            {
                urlBuilder.Append(UrlSeparator);
            }

            var pathToAppend = relativePath.TrimStart('/');
            urlBuilder.Append(pathToAppend);
            return urlBuilder.ToString();
        }
    }
}
