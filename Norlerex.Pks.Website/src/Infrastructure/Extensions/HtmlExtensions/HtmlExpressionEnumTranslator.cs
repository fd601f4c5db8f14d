/*
 * Turns a model value, picked by an expression, into display text. Enum values go through
 * EnumTranslationProvider, and booleans map to one of two fixed keys in the injected translation
 * service.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Linq.Expressions;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlExpressionEnumTranslator
    {
        public static string GetTranslatedContentForEnum<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
        {
            return EnumTranslationProvider.GetTranslation(html.GetModelValueByExpression(expression));
        }

        public static string GetTranslatedContentForBoolean<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
        {
            var translationService = html.GetService<ITranslationService>();
            var value = html.GetModelValueByExpression(expression);
            // Only a boxed bool holding true gives "BooleanTrueDisplay". False, null (for example
            // an empty nullable bool) or a value of any other type all give "BooleanFalseDisplay".
            return value is bool && Convert.ToBoolean(value) ? translationService.Translate("BooleanTrueDisplay") : translationService.Translate("BooleanFalseDisplay");
        }
    }
}
