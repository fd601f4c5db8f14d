/*
 * Shows a model value read-only. Booleans and enums are turned into translated text and shown
 * through Label. Any other type goes to the standard DisplayFor templates.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Linq.Expressions;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlDisplayAuthorizationExtensions
    {
        public static IHtmlContent AuthorizedDisplayFor<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
        {

            // Only an exact bool matches. A bool? expression has return type Nullable<bool> and
            // falls through to DisplayFor.
            if (expression.ReturnType == typeof(Boolean))
            {
                var translatedContent = HtmlExpressionEnumTranslator.GetTranslatedContentForBoolean(html, expression);
                return html.Label(translatedContent);
            }

            // Matches types deriving directly from Enum. A nullable enum has base type ValueType,
            // so it is shown by DisplayFor untranslated.
            if (expression.ReturnType.BaseType == typeof(Enum))
            {
                var translatedContent = HtmlExpressionEnumTranslator.GetTranslatedContentForEnum(html, expression);
                return html.Label(translatedContent);
            }

            return html.DisplayFor(expression);
        }
    }
}
