/*
 * Turns the current value of a bound model member into display text. Enums go through
 * EnumTranslationProvider. Booleans use the translation keys BooleanTrueDisplay and
 * BooleanFalseDisplay, looked up with the ITranslationService from the helper's services.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Linq.Expressions;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlExpressionEnumTranslator
    {
        public static string GetTranslatedContentForEnum<TModel, TValue>(IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
        {
            // The value is read from the model at render time, so the text reflects the current
            // model rather than the member's type.
            var boundElement = html.GetModelValueByExpression(expression);
            return EnumTranslationProvider.GetTranslation(boundElement);
        }

        public static string GetTranslatedContentForBoolean<TModel, TValue>(IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
        {
            var translationService = html.GetService<ITranslationService>();
            var boundElement = html.GetModelValueByExpression(expression);
            // The pattern match both tests and unboxes. A null value or anything not a bool skips
            // translation and yields an empty string.
            if (boundElement is bool b)
            {
                return b == true ? translationService.Translate("BooleanTrueDisplay") : translationService.Translate("BooleanFalseDisplay");
            }
            return string.Empty;
        }
    }
}
