/*
 * Renders a label for a model property, taking its text from the translation service when the
 * property carries LocalizedDisplayNameAttribute and from the member name otherwise.
 */
using Norlerex.Core.Internationalisation.Attributes;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Norlerex.Mvc.Telerik.Extensions.HtmlHelper
{
    public static class TranslationExtensions
    {
        /// <summary>
        /// Sets a Display label with translation to the prop
        /// </summary>
        public static IHtmlContent TranslatedLabelFor<TModel, TResult>(this IHtmlHelper<TModel> html,
       Expression<Func<TModel, TResult>> expression, object cssClass = null)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            var labelText = string.Empty;

            var translationService = html.ViewContext.GetService<Core.Internationalisation.Language.ITranslationService>();

            // Only a direct member access such as m => m.Name yields text; any other body, like a
            // Convert wrapping a value-type member, leaves the label empty.
            if (expression.Body is System.Linq.Expressions.MemberExpression memberExpression)
            {
                labelText = GetTranslationFromMemberExpression<TModel>(translationService, memberExpression);
            }

            // cssClass goes in as the htmlAttributes object, so it should look like new { @class =
            // "x" }.
            return html.Label(null, labelText, cssClass);
        }

        private static string GetTranslationFromMemberExpression<TModel>(Core.Internationalisation.Language.ITranslationService translationService, MemberExpression memberExpression)
        {
            // The name is looked up on TModel itself, so for m => m.Address.City it searches City
            // on TModel.
            var prop = typeof(TModel).GetProperty(memberExpression.Member.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

            // With no match, the plain member name is returned.
            if (prop == null)
                return memberExpression.Member.Name;

            var localizedDisplayAttribute = prop.GetCustomAttribute<LocalizedDisplayNameAttribute>(false);

            return localizedDisplayAttribute is object
                           ? translationService.Translate(localizedDisplayAttribute.DisplayName)
                           : memberExpression.Member.Name;
        }
    }
}
