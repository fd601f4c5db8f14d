/*
 * Renders a select element for a model property followed by its validation message. Both are bound
 * to the same expression, so the message shows the model-state errors for that property.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public static class HtmlDropDownExtensions
    {
        /// <summary>
        /// Bootstrap classes placed on the select element.
        /// </summary>
        private const string EditorClass = "form-control form-control-lg rounded-0";
        private const string TextDangerClass = "text-danger";

        public static IHtmlContent ValidatableDropDownFor<TModel, TEnum>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TEnum>> expression, IEnumerable<SelectListItem> items)
        {
            IHtmlContentBuilder builder = new HtmlContentBuilder();
            builder = builder.AppendHtml(html.DropDownListFor(expression, items,
                new { @class = EditorClass }));

            // An empty message makes the helper show the model-state error text for the property
            // rather than a fixed message.
            builder = builder.AppendHtml(
                html.ValidationMessageFor(expression, "", new
                {
                    @class = TextDangerClass
                }));

            return builder;
        }
    }
}
