/*
 * Renders a checkbox bound to a boolean model property. When the current user may not edit, the
 * checkbox gets a disabled attribute, so the value stays visible but cannot be toggled.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Linq.Expressions;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlCheckboxExtensions
    {
        private const string Disabled = "disabled";

        public static IHtmlContent AuthorizedCheckboxBoxFor<TModel>(this IHtmlHelper<TModel> html, Expression<Func<TModel, bool>> expression)
        {
            var currentUser = html.GetCurrentUser();
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            var isAllowedToEdit = authorizationProvider.IsAllowedToEdit(currentUser);

            object htmlAttributes;

            if (isAllowedToEdit)
            {
                // An empty anonymous object adds no attributes, so editors get a plain checkbox.
                htmlAttributes = new { };
            }
            else
            {
                // The anonymous property name becomes the attribute name, so this renders
                // disabled="disabled". Browsers do not post disabled inputs.
                htmlAttributes = new { disabled = Disabled };
            }

            return html.CheckBoxFor(expression, htmlAttributes);
        }
    }
}
