/*
 * Renders action links only for users who may edit. Each method resolves the current user and the
 * IAuthorizationProvider from the helper and asks IsAllowedToEdit. A refusal yields an empty
 * HtmlContentBuilder, so the view shows nothing instead of a disabled link. Otherwise one method
 * builds an anchor tag from a HrefIconButtonInfo and the other delegates to IconLinkFor.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Globalization;
using System.Linq.Expressions;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlActionLinkExtensions
    {
        public static IHtmlContentBuilder AuthorizedActionLinkWithAdditionalIcon<TModel>(this IHtmlHelper<TModel> html, Expression<Func<TModel, HrefIconButtonInfo>> expression, HrefIconButtonInfo hrefIconButtonInfo)
        {
            var currentUser = html.GetCurrentUser();
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            var isAllowedToEdit = authorizationProvider.IsAllowedToEdit(currentUser);

            var returnValue = new HtmlContentBuilder();

            // Returning the empty builder rather than null lets views append or render the result
            // without a null check.
            if (!isAllowedToEdit)
            {
                return returnValue;
            }

            // Placeholder {1} is used twice, so a ButtonType value named Primary gives both
            // "btn-outline-primary" and "AuthorizedActionLinkWithAdditionalIcon_primary".
            // ToLowerInvariant keeps that class name independent of the server culture.
            return returnValue.AppendHtml(string.Format(CultureInfo.CurrentCulture, "<a href=\"{0}\" class=\"btn btn-outline-{1} icon-{2}  AuthorizedActionLinkWithAdditionalIcon_{1}\" style=\"white-space: normal;\"> {3}</a>",
          hrefIconButtonInfo.Href, hrefIconButtonInfo.ButtonType.ToString().ToLowerInvariant(), hrefIconButtonInfo.IconName, hrefIconButtonInfo.Content));
        }

        public static IHtmlContentBuilder AuthorizedIconLinkFor<TModel>(this IHtmlHelper<TModel> html, Expression<Func<TModel, IconLinkInfo>> expression, IconLinkInfo iconLinkInfo, string htmlId)
        {
            var currentUser = html.GetCurrentUser();
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            var isAllowedToEdit = authorizationProvider.IsAllowedToEdit(currentUser);

            if (!isAllowedToEdit)
            {
                return new HtmlContentBuilder();
            }

            // Only the authorization check differs from IconLinkFor. The markup itself comes
            // entirely from that helper.
            return html.IconLinkFor(iconLinkInfo, htmlId);
        }
    }
}
