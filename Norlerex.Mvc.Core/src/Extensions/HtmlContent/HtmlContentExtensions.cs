/*
 * Renders any IHtmlContent to a plain string by writing it into a StringWriter with the default
 * HTML encoder, so unencoded text parts come out HTML-encoded.
 */
using Microsoft.AspNetCore.Html;

using System.Text.Encodings.Web;

namespace Norlerex.Mvc.Core.Extensions.HtmlContent
{
    public static class HtmlContentExtensions
    {
        public static string ToHtmlString(this IHtmlContent content)
        {
            var writer = new StringWriter();
            content.WriteTo(writer, HtmlEncoder.Default);
            return writer.ToString();
        }
    }
}
