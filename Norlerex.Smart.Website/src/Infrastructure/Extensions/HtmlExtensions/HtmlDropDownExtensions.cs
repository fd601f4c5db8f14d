/*
 * Renders a select for a model expression with the edit rights of the current user applied.
 * AuthorizedDropwDownFor asks the authorization provider about the user, picks the attribute
 * object and hands the edit flag on. GetHtmlDropDownList then appends the select, its validation
 * message and, for read-only users, a hidden field to one builder.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlDropDownExtensions
    {
        private const string Class = @"form-control form-control-lg rounded-0";
        private const string TextDangerClass = @"text-danger";
        /// <summary>
        /// Any value marks the select disabled, and browsers do not post a disabled select's value.
        /// </summary>
        private const string DropdownReadonlyAttribute = @"disabled";

        /// <summary>
        /// Read-only users still see the current value, but the select carries disabled="disabled".
        /// </summary>
        public static IHtmlContent AuthorizedDropwDownFor<TModel, TEnum>(this IHtmlHelper<TModel> html, Expression<System.Func<TModel, TEnum>> expression, IEnumerable<SelectListItem> selectableListItems)
        {
            var currentUser = html.GetCurrentUser();
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            // This one flag decides both the disabled attribute and the extra hidden field, so the
            // two always agree.
            var isAllowedToEdit = authorizationProvider.IsAllowedToEdit(currentUser);

            object htmlAttributes;

            if (isAllowedToEdit)
            {
                htmlAttributes = new
                {
                    @class = Class
                };
            }
            else
            {
                htmlAttributes = new
                {
                    @class = Class,
                    @disabled = DropdownReadonlyAttribute
                };
            }

            return GetHtmlDropDownList(html, expression, selectableListItems, htmlAttributes, isAllowedToEdit);
        }

        private static IHtmlContent GetHtmlDropDownList<TModel, TEnum>(IHtmlHelper<TModel> html, Expression<System.Func<TModel, TEnum>> expression, IEnumerable<SelectListItem> items, object additionalViewData, bool isEditableByUser)
        {
            IHtmlContentBuilder builder = new HtmlContentBuilder();
            builder = builder.AppendHtml(html.DropDownListFor(expression, items, additionalViewData));
            // An empty message makes the helper show the model state error for the expression
            // instead.
            builder = builder.AppendHtml(html.ValidationMessageFor(expression, "", new { @class = TextDangerClass, }));
            // For read-only users a hidden field repeats the bound value so it is posted back.
            if (!isEditableByUser)
            {
                builder = builder.AppendHtml(html.HiddenFor(expression));
            }
            // The pieces render in the order they were appended.
            return builder;
        }
    }
}
