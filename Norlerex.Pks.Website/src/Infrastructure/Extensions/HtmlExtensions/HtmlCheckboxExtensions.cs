/*
 * Renders a checkbox bound to a bool model property that the current user can toggle only with
 * edit rights; without them the same checkbox is rendered disabled.
 */
using System;
using System.Linq.Expressions;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Norlerex.Pks.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlCheckboxExtensions
    {
        private const string Disabled = "disabled";

        public static IHtmlContent AuthorizedCheckboxBoxFor<TModel>(this IHtmlHelper<TModel> html, Expression<Func<TModel, bool>> expression)
        {
            var user = html.GetCurrentUser();
            var authorizationProvider = html.GetService<IAuthorizationProvider>();

            var allowedToEdit = authorizationProvider.IsAllowedToEdit(user);

            object htmlAttributes;
            // An empty anonymous object adds no attributes, so editors get the plain CheckBoxFor
            // output.
            if (allowedToEdit)
            {
                htmlAttributes = new
                {
                };
            }
            else
            {
                // The anonymous member is named Disabled and holds the constant's text.
                // CheckBoxFor therefore emits a Disabled="disabled" attribute, which HTML reads
                // case-insensitively as disabled.
                htmlAttributes = new
                {
                    @Disabled
                };
                
            }

            return html.CheckBoxFor(expression, htmlAttributes);
        }
    }
}
