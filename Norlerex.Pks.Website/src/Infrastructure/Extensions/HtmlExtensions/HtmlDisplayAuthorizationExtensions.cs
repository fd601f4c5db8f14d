/*
 * Displays a model value read-only: bool and enum values become translated text in a label, and
 * every other type goes to DisplayFor.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlDisplayAuthorizationExtensions
    {
        public static IHtmlContent AuthorizedDisplayFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression)
        {
            if (expression.ReturnType == typeof(bool))
            {
                var translatedBoolean = html.GetTranslatedContentForBoolean(expression);
                return html.Label(translatedBoolean);
            }

            // Only a plain enum type has Enum as its base type. bool? and nullable enums are
            // Nullable<T>, so they fail both checks and fall through to DisplayFor.
            if (expression.ReturnType.BaseType == typeof(Enum))
            {
                var translatedEnum = html.GetTranslatedContentForEnum(expression);
                return html.Label(translatedEnum);
            }


            return html.DisplayFor(expression);
        }
    }
}
