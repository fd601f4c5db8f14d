/*
 * Emits submit and link buttons only to users who may edit, as decided by the authorization
 * provider for the current user. Every other user gets an empty builder, so nothing appears on the
 * page. Each overload runs the same check and then fills a fixed HTML template with the given
 * text, icon classes, toggle targets or URL. The compact variants are links whose onclick calls a
 * submitForm script function, which the page has to supply.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Globalization;
using System.Security.Claims;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions;

public static class HtmlSubmitButtonExtensions
{
    public static IHtmlContent AuthorizedSubmitButtonFor<TModel>(this IHtmlHelper html, TModel? model, string text, bool fullSize)
    {
        ClaimsPrincipal user = html.GetCurrentUser();
        IAuthorizationProvider auth = html.GetService<IAuthorizationProvider>();
        bool isAllowed = auth.IsAllowedToEdit(user);

        IHtmlContentBuilder htmlContentBuilder = new HtmlContentBuilder();

        if (!isAllowed) return htmlContentBuilder;

        // When fullSize is true, the method emits a block-width form submit button with id
        // submitter. When it is false, it emits an inline link styled as a success button.
        if (fullSize)
        {
            return htmlContentBuilder.AppendHtml(string.Format(CultureInfo.CurrentCulture, "<button id=\"submitter\" class=\"btn btn-outline-success btn-block fa fa-save\" type=\"submit\">&nbsp;{0}</button>", text));
        }
        else return htmlContentBuilder.AppendHtml(string.Format(CultureInfo.CurrentCulture, "<a href=\"#\" onclick=\"submitForm()\"  class=\"buttonLinkStyle buttonLinkStyleSuccess fa fa-save\">&nbsp;{0}</a>", text));
    }

    /// <summary>
    /// This overload works like the one above, except that the icon classes replace the fixed fa
    /// fa-save; for example, icon "fa fa-check" is placed after btn-block.
    /// </summary>
    public static IHtmlContent AuthorizedSubmitButtonFor<TModel>(this IHtmlHelper html, TModel? model, string text, bool fullSize, string icon)
    {
        ClaimsPrincipal user = html.GetCurrentUser();
        IAuthorizationProvider? auth = html.GetService<IAuthorizationProvider>();
        bool isAllowed = auth.IsAllowedToEdit(user);

        IHtmlContentBuilder htmlContentBuilder = new HtmlContentBuilder();

        if (!isAllowed) return htmlContentBuilder;

        if (fullSize)
        {
            return htmlContentBuilder.AppendHtml(string.Format(CultureInfo.CurrentCulture, "<button id=\"submitter\" class=\"btn btn-outline-success btn-block {1}\" type=\"submit\">&nbsp;{0}</button>", text, icon));
        }
        else return htmlContentBuilder.AppendHtml(string.Format(CultureInfo.CurrentCulture, "<a href=\"#\" onclick=\"submitForm()\"  class=\"buttonLinkStyle buttonLinkStyleSuccess {1}\">&nbsp;{0}</a>", text, icon));
    }

    /// <summary>
    /// Emits a link that toggles another element through data attributes; for example, dataToggle
    /// "modal" with dataTarget "#dialog" opens that dialog.
    /// </summary>
    public static IHtmlContent AuthorizedLinkButton(this IHtmlHelper html, string cssClass, string text, string dataToggle, string dataTarget)
    {
        ClaimsPrincipal user = html.GetCurrentUser();
        IAuthorizationProvider auth = html.GetService<IAuthorizationProvider>();
        bool isAllowed = auth.IsAllowedToEdit(user);

        IHtmlContentBuilder htmlContentBuilder = new HtmlContentBuilder();

        if (!isAllowed) return htmlContentBuilder;

        // The text goes in the fourth placeholder, after a non-breaking space, while the toggle
        // values go into single-quoted attributes.
        return htmlContentBuilder.AppendHtml(string.Format(CultureInfo.CurrentCulture, "<a href=\"#\"  class=\"{0}\" data-toggle='{1}' data-target='{2}'>&nbsp;{3}</a>", cssClass, dataToggle, dataTarget, text));
    }

    /// <summary>
    /// Emits a plain navigation link to navigateUrl with the given classes and text.
    /// </summary>
    public static IHtmlContent AuthorizedLinkButton(this IHtmlHelper html, string cssClass, string text, string navigateUrl)
    {
        ClaimsPrincipal user = html.GetCurrentUser();
        IAuthorizationProvider auth = html.GetService<IAuthorizationProvider>();
        bool isAllowed = auth.IsAllowedToEdit(user);

        IHtmlContentBuilder htmlContentBuilder = new HtmlContentBuilder();

        if (!isAllowed) return htmlContentBuilder;

        return htmlContentBuilder.AppendHtml(string.Format(CultureInfo.CurrentCulture, "<a   class=\"{0}\" href=\"{1}\"'>&nbsp;{2}</a>", cssClass, navigateUrl, text));
    }
}
