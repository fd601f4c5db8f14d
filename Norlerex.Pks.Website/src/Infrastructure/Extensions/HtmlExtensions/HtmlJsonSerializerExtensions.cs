/*
 * Embeds any object in a view as a JavaScript expression. The object is serialized to camel-case
 * JSON, with enums as names and sequences handled by SequenceJsonConverter. The JSON is escaped as
 * a JavaScript string and wrapped in JSON.parse("..."), so the browser rebuilds the object at run
 * time.
 */
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Web;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlJsonSerializerExtensions
    {
        public static IHtmlContent ToJavaScript<TModel>(this IHtmlHelper<TModel> html, object o)
        {
            StringBuilder buf = new StringBuilder();
            buf.Append(@"JSON.parse(""");
            JsonSerializerOptions options = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            };
            options.Converters.Add(new JsonStringEnumConverter());
            options.Converters.Add(new SequenceJsonConverter());
            string json = JsonSerializer.Serialize(o, options);
            // Escaping quotes and backslashes keeps the JSON whole inside the double-quoted
            // literal. For example, {"a":"x"} is written as JSON.parse("{\"a\":\"x\"}").
            buf.Append(HttpUtility.JavaScriptStringEncode(json));
            buf.Append(@""")");
            return html.Raw(buf.ToString());
        }
    }
}
