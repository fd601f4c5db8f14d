/*
 * Renders a password input for a model property followed by its validation message. Both are bound
 * to the same expression.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

using System.Linq.Expressions;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public static class HtmlPasswordboxExtensions
    {
        private const string FormControlFormControlLgRounded = "form-control form-control-lg rounded-0";

        public static IHtmlContent ValidatablePasswordBoxFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression)
        {
            // Passing null makes the other overload use the default Bootstrap classes.
            return ValidatablePasswordBoxFor(html, expression, null);
        }

        public static IHtmlContent ValidatablePasswordBoxFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression, object additionalViewData)
        {
            IHtmlContentBuilder builder = new HtmlContentBuilder();

            object htmlAttributes = new { @class = FormControlFormControlLgRounded };

            // Caller attributes replace the default class instead of being merged, so new { id =
            // "pw" } renders without the form-control classes.
            if (additionalViewData != null)
            {
                htmlAttributes = additionalViewData;
            }

            builder = builder.AppendHtml(html.PasswordFor(expression, htmlAttributes));

            builder = builder.AppendHtml(
                html.ValidationMessageFor(expression, "", new { @class = "text-danger" }));

            return builder;
        }
    }
}
