/*
 * Renders a single-file Kendo upload control for users who are allowed to edit and an empty
 * builder for everyone else, so other users see no upload field. The htmlId is used as both the
 * control name and the element id. The acceptedFileExtensions value goes into the accept
 * attribute, and selectText replaces the label of the select button.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Website.Infrastructure.Security;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Linq.Expressions;
using System.Security.Claims;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions;

public static class HtmlUploadExtensions
{
    public static IHtmlContent AuthorizedUploadFor<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, string acceptedFileExtensions, string htmlId, string selectText)
    {
        ClaimsPrincipal user = html.GetCurrentUser();
        IAuthorizationProvider auth = html.GetService<IAuthorizationProvider>();
        bool isAllowed = auth.IsAllowedToEdit(user);

        if (isAllowed)
        {
            return html.Kendo().Upload()
                .Name(htmlId)
                .HtmlAttributes(new { @class = "files", accept = acceptedFileExtensions, id = htmlId })
                .Multiple(false)
                .Enable(true)
                .Messages(m => m.Select(selectText));
        }
        else return new HtmlContentBuilder();
    }
}
