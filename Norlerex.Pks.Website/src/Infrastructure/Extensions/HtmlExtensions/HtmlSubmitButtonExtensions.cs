/*
 * Writes save buttons and link buttons as raw HTML, only when the injected IAuthorizationProvider
 * lets the current user edit. For any other user each method returns an empty HtmlContentBuilder,
 * so nothing is rendered. The submit helpers choose between a full-width submit button and a
 * compact link that calls a client-side submitForm function. The link helpers either point at a
 * target through data attributes or navigate to a URL. Text, icon, class and URL values are placed
 * into the markup as passed.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application;
using Norlerex.Pks.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlSubmitButtonExtensions
    {
        public static IHtmlContent AuthorizedSubmitButtonFor<TModel>(this IHtmlHelper html, TModel model, string text,
            bool fullSize)
        {
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            var user = html.GetCurrentUser();
            bool isEditableByUser = authorizationProvider.IsAllowedToEdit(user);

            
            IHtmlContentBuilder contentBuilder = new HtmlContentBuilder();
            if (!isEditableByUser) return contentBuilder;

            

            // The full-size variant is a real submit button with id "submitter", so clicking it
            // posts its enclosing form without any script.
            if (fullSize)
            {
                return contentBuilder
                    .AppendHtml($"<button id=\"submitter\" class=\"btn btn-outline-success btn-block fa fa-save\" type=\"submit\">&nbsp;{text}</button>");
            }
            // The compact variant is a link, so the form is posted only through the page's
            // submitForm function.
            return contentBuilder
                .AppendHtml($"<a href=\"#\" onclick=\"submitForm()\"  class=\"buttonLinkStyle buttonLinkStyleSuccess fa fa-save\">&nbsp;{text}</a>");
        }

        /// <summary>
        /// Works like the overload above, except the icon classes are passed in instead of the
        /// fixed "fa fa-save", for example "fa fa-check".
        /// </summary>
        public static IHtmlContent AuthorizedSubmitButtonFor<TModel>(this IHtmlHelper html, TModel model, string text,
            bool fullSize, string icon)
        {
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            var user = html.GetCurrentUser();
            bool isEditableByUser = authorizationProvider.IsAllowedToEdit(user);


            IHtmlContentBuilder contentBuilder = new HtmlContentBuilder();
            if (!isEditableByUser) return contentBuilder;

            if (fullSize)
            {
                return contentBuilder
                    .AppendHtml($"<button id=\"submitter\" class=\"btn btn-outline-success btn-block {icon}\" type=\"submit\">&nbsp;{text}</button>");
            }
            return contentBuilder
                .AppendHtml($"<a href=\"#\" onclick=\"submitForm()\"  class=\"buttonLinkStyle buttonLinkStyleSuccess {icon}\">&nbsp;{text}</a>");
        }

        /// <summary>
        /// The dataToggle and dataTarget values go into single-quoted data attributes. For example,
        /// "modal" and "#dialog" make Bootstrap open the element with id dialog.
        /// </summary>
        public static IHtmlContent AuthorizedLinkButton(this IHtmlHelper html, string cssClass, string text,string dataToggle, string dataTarget)
        {
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            var user = html.GetCurrentUser();
            bool isEditableByUser = authorizationProvider.IsAllowedToEdit(user);


            IHtmlContentBuilder contentBuilder = new HtmlContentBuilder();
            if (!isEditableByUser) return contentBuilder;

            return contentBuilder
                .AppendHtml($"<a href=\"#\"  class=\"{cssClass}\" data-toggle='{dataToggle}' data-target='{dataTarget}'>&nbsp;{text}</a>");

        }

        /// <summary>
        /// A plain navigation link to navigateUrl, with the same edit-right check and the same
        /// empty result for read-only users.
        /// </summary>
        public static IHtmlContent AuthorizedLinkButton(this IHtmlHelper html, string cssClass, string text, string navigateUrl)
        {
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            var user = html.GetCurrentUser();
            bool isEditableByUser = authorizationProvider.IsAllowedToEdit(user);


            IHtmlContentBuilder contentBuilder = new HtmlContentBuilder();
            if (!isEditableByUser) return contentBuilder;

            return contentBuilder
                .AppendHtml($"<a   class=\"{cssClass}\" href=\"{navigateUrl}\"'>&nbsp;{text}</a>");

        }
    }
}
