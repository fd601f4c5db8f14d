/*
 * Turns any object into a JavaScript expression that rebuilds it in the browser. The object is
 * serialized to camelCase JSON with enums written as names, then wrapped in JSON.parse and
 * returned unencoded.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Web;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions;

public static class HtmlJsonSerializerExtensions
{
    public static IHtmlContent ToJavaScript<TModel>(this IHtmlHelper<TModel> html, object o)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("JSON.parse(\"");

        JsonSerializerOptions options = new JsonSerializerOptions() { PropertyNameCaseInsensitive = true, PropertyNamingPolicy = JsonNamingPolicy.CamelCase };
        options.Converters.Add(new JsonStringEnumConverter());
        string data = JsonSerializer.Serialize(o, options);

        // Escaping stops quotes in the JSON from ending the string literal early; for example,
        // {"a":"x"} becomes {\"a\":\"x\"}.
        sb.Append(HttpUtility.JavaScriptStringEncode(data));

        sb.Append("\")");
        return html.Raw(sb.ToString());
    }
}
