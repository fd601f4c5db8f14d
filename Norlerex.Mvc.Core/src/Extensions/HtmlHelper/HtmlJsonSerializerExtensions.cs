/*
 * Turns an object into a JavaScript expression of the form JSON.parse("..."). The object is
 * serialized with camelCase property names, indented output and reference loops skipped. The
 * result is returned raw, so Razor does not HTML-encode it.
 */
using System.Text;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public static class HtmlJsonSerializerExtensions
    {
        public static IHtmlContent ToJavaScript<TModel>(this IHtmlHelper<TModel> html, object o, bool useJsonStringConverter = false)
        {
            const string jsonParse = "JSON.parse" +
                                     "(\"";
            var builder = new StringBuilder();
            builder.Append(jsonParse);
            JsonSerializerSettings serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore
            };

            if (useJsonStringConverter)
            {
                // With the flag set, enums are written as camelCase names instead of numbers, so a
                // value InProgress becomes "inProgress".
                serializerSettings.Converters.Add(new StringEnumConverter(true));
            }

            var serializedObject = Newtonsoft.Json.JsonConvert.SerializeObject(o, Formatting.Indented, serializerSettings);

            // Escapes quotes, backslashes and the newlines of the indented output so the JSON fits
            // inside the double-quoted string literal.
            builder.Append(System.Web.HttpUtility.JavaScriptStringEncode(serializedObject));
            builder.Append("\")");

            return html.Raw(builder.ToString());
        }
    }
}
