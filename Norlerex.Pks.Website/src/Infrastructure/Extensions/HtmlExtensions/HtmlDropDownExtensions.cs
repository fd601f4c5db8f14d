/*
 * Renders a dropdown for a model property, and whether the user can change it depends on their
 * permissions. The public method reads the current user's edit right from the injected
 * IAuthorizationProvider and picks the attribute set from it. It then passes both the attributes
 * and the flag to the private builder. The builder appends the select, its validation message and,
 * when the user may not edit, a hidden field with the same value. The flag and the attributes must
 * agree, otherwise a disabled list would post nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application;
using Norlerex.Pks.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlDropDownExtensions
    {
        private const string Class = "form-control form-control-lg rounded-0";
        private const string TextDangerClass = "text-danger";
        /// <summary>
        /// Browsers treat the disabled attribute as on whenever it is present, and they leave
        /// disabled controls out of a form post.
        /// </summary>
        private const string DropdownReadonlyAttribute = "disabled";
        

        public static IHtmlContent AuthorizedDropwDownFor<TModel, TEnum>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TEnum>> expression, IEnumerable<SelectListItem> selectableListItems)
        {
            var user = html.GetCurrentUser();
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            bool isEditableByUser = authorizationProvider.IsAllowedToEdit(user);


            object additionalViewData;
            if (isEditableByUser)
            {
                additionalViewData = new
                {
                    @class = Class
                };
            }
            else
            {
                // Both attribute sets share the same CSS class, so an editable list and a
                // read-only list differ only by the disabled attribute.
                additionalViewData = new
                {
                    @class = Class,
                    @disabled = DropdownReadonlyAttribute
                };
            }

            return GetHtmlDropDownList(html, expression, selectableListItems, additionalViewData,isEditableByUser);
        }
        
        private static IHtmlContent GetHtmlDropDownList<TModel, TEnum>(IHtmlHelper<TModel> html,
            Expression<Func<TModel, TEnum>> expression, IEnumerable<SelectListItem> items, object additionalViewData, bool isEditableByUser)
        {
            IHtmlContentBuilder contentBuilder = new HtmlContentBuilder();
            contentBuilder = contentBuilder.AppendHtml(
                html.DropDownListFor(expression, items, additionalViewData));
            // Passing an empty message lets the helper show the model state's own error for this
            // property, with the text-danger class.
            contentBuilder = contentBuilder.AppendHtml(html.ValidationMessageFor(expression, "", new
            {
                @class = TextDangerClass
            }));
            // when the dropdown is not editable (eg. disabled) we need to add hidden fields so that the contents are sent to the server again
            if (!isEditableByUser)
            {
                // HiddenFor writes an input with the same name as the select, so the bound value
                // still comes back on post.
                contentBuilder = contentBuilder.AppendHtml(html.HiddenFor(expression));
            }
            return contentBuilder;
        }
    }
}
