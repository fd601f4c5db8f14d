/*
 * Renders text boxes and editors for model properties, each followed by a text-danger validation
 * message. The convenience overloads choose the HTML attributes (the default class, caller
 * attributes, or class plus readonly) and funnel into the format-and-attributes overload. The
 * editor overloads do the same for EditorFor.
 */
using System.Linq.Expressions;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public static class HtmlTextboxExtensions
    {
        private const string TextBoxClass = "form-control form-control-lg rounded-0";

        private const string TextDangerClass = "text-danger";
        private const string TextboxReadonlyAttribute = "@readonly";

        /// <summary>
        /// An empty format leaves the value unformatted, and the default Bootstrap class is
        /// applied.
        /// </summary>
        public static IHtmlContent ValidatableTextBoxFor<TModel, TValue>(this IHtmlHelper<TModel> html,
                    Expression<Func<TModel, TValue>> expression, string format = "")
        {
            var htmlAttributes = new { @class = TextBoxClass };
            return ValidatableTextBoxFor(html, expression, format, htmlAttributes);
        }

        /// <summary>
        /// Caller attributes replace the default class entirely.
        /// </summary>
        public static IHtmlContent ValidatableTextBoxFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression, object additionalViewData)
        {
            return ValidatableTextBoxFor(html, expression, string.Empty, additionalViewData);
        }

        /// <summary>
        /// The format string is applied to the bound value; for example, "{0:d}" renders a date in
        /// short form.
        /// </summary>
        public static IHtmlContent ValidatableTextBoxFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression, string format, object additionalViewData)
        {
            IHtmlContentBuilder builder = new HtmlContentBuilder();

            builder = builder.AppendHtml(html.TextBoxFor(expression, format, additionalViewData));

            builder = builder.AppendHtml(
                html.ValidationMessageFor(expression, "", new
                {
                    @class = TextDangerClass
                }));

            return builder;
        }

        public static IHtmlContent ReadOnlyTextBox<TModel>(this IHtmlHelper<TModel> html, string htmlId, string value)
        {
            // Browsers treat any readonly attribute as read-only whatever its value, so the
            // "@readonly" text only has to be present.
            var htmlAttributes = new { @class = TextBoxClass, @readonly = TextboxReadonlyAttribute };
            return html.TextBox(htmlId, value, htmlAttributes);
        }

        /// <summary>
        /// A bool third argument selects this overload; a string selects the format overload and an
        /// object the attributes overload.
        /// </summary>
        public static IHtmlContent ValidatableTextBoxFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression, bool readOnly)
        {
            return ValidatableTextBoxFor(html, expression, string.Empty, readOnly);
        }

        public static IHtmlContent ValidatableTextBoxFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression, string format, bool readOnly)
        {
            object htmlAttributes;
            // True adds the readonly attribute next to the class; false gives the plain class
            // only.
            if (readOnly == true)
            {
                htmlAttributes = new
                {
                    @class = TextBoxClass,
                    @readonly = TextboxReadonlyAttribute
                };
            }
            else
            {
                htmlAttributes = new { @class = TextBoxClass };
            }

            return ValidatableTextBoxFor(html, expression, format, htmlAttributes);
        }

        /// <summary>
        /// additionalViewData goes into the editor template's ViewData, not into HTML attributes,
        /// and the empty template name leaves the template choice to the property's type and
        /// metadata.
        /// </summary>
        public static IHtmlContent ValidatableEditorFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression, object additionalViewData)
        {
            IHtmlContentBuilder builder = new HtmlContentBuilder();

            builder = builder.AppendHtml(html.EditorFor(expression, "", additionalViewData));

            builder = builder.AppendHtml(
                html.ValidationMessageFor(expression, "", new
                {
                    @class = TextDangerClass
                }));

            return builder;
        }

        public static IHtmlContent ValidatableEditorFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression)
        {
            // Passing null adds no extra ViewData to the editor template.
            return ValidatableEditorFor(html, expression, null);
        }
    }
}
