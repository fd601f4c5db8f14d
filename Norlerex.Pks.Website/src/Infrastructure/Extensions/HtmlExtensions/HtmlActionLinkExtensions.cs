/*
 * Renders edit-only links for Razor views. Each helper resolves IAuthorizationProvider from the
 * view's services and asks whether the current user may edit. When the answer is no, it returns an
 * empty HtmlContentBuilder, so the view writes nothing in place of the link.
 * AuthorizedActionLinkWithAdditionalIcon composes the anchor markup itself from a
 * HrefIconButtonInfo, while AuthorizedIconLinkFor hands the IconLinkInfo to IconLinkFor.
 */
using System;
using System.Linq.Expressions;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlActionLinkExtensions
    {
        public static IHtmlContentBuilder AuthorizedActionLinkWithAdditionalIcon<TModel>(this IHtmlHelper<TModel> html, Expression<Func<TModel, HrefIconButtonInfo>> expression, HrefIconButtonInfo hrefIconButtonInfo)
        {
            var user = html.GetCurrentUser();
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            var allowedToEdit = authorizationProvider.IsAllowedToEdit(user);

            var builder = new HtmlContentBuilder();
            if (!allowedToEdit)
            {
                return builder;
            }

            // ButtonType's name is lowercased and used twice. If it prints as Success, the anchor
            // gets both btn-outline-success and AuthorizedActionLinkWithAdditionalIcon_success as
            // classes.
            return builder.AppendHtml(
                $"<a href=\"{hrefIconButtonInfo.Href}\" class=\"btn btn-outline-{hrefIconButtonInfo.ButtonType.ToString().ToLowerInvariant()} icon-{hrefIconButtonInfo.IconName}" +
                $"  AuthorizedActionLinkWithAdditionalIcon_{hrefIconButtonInfo.ButtonType.ToString().ToLowerInvariant()}\" style=\"white-space: normal;\"> {hrefIconButtonInfo.Content}</a>");
        }

        public static IHtmlContentBuilder AuthorizedIconLinkFor<TModel>(this IHtmlHelper<TModel> html, Expression<Func<TModel, IconLinkInfo>> expression, IconLinkInfo iconLinkInfo, string htmlId)
        {
            var user = html.GetCurrentUser();
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            var allowedToEdit = authorizationProvider.IsAllowedToEdit(user);

            return allowedToEdit ? html.IconLinkFor(iconLinkInfo, htmlId) : new HtmlContentBuilder();
        }
    }
}
