/*
 * Renders a link that opens a modal dialog, but only for users the authorization provider lets
 * edit; every other user gets an empty builder. The button data comes from evaluating the
 * expression against the view's model. Its Content serves both as the link id and, once
 * translated, as the visible text, while DataTarget names the modal element.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Globalization;
using System.Linq.Expressions;
using System.Security.Claims;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions;

public static class HtmlModalButtonAuthorizationExtensions
{
    public static IHtmlContentBuilder AuthorizedButtonWithModalFor<TModel>(this IHtmlHelper<TModel> html, Expression<Func<TModel, ModalIconButtonInfo>> expression)
    {
        ClaimsPrincipal user = html.GetCurrentUser();
        IAuthorizationProvider auth = html.GetService<IAuthorizationProvider>();
        bool isAllowed = auth.IsAllowedToEdit(user);

        IHtmlContentBuilder htmlContentBuilder = new HtmlContentBuilder();

        if (!isAllowed) return htmlContentBuilder;

        ITranslationService service = html.GetService<ITranslationService>();
        ModalIconButtonInfo modalInfo = expression.Compile().Invoke(html.ViewData.Model);
        // When Content is null or empty, translation is skipped and the link text stays empty.
        string translation = "";
        if (!string.IsNullOrEmpty(modalInfo.Content))
        {
            translation = service.Translate(modalInfo.Content);
        }
        htmlContentBuilder.AppendHtml(string.Format(CultureInfo.CurrentCulture, "<a href=\"#\" class=\"buttonLinkStyle\" style=\"white-space: normal;\" id=\"{0}\"", modalInfo.Content));
        // A # is prefixed to DataTarget so that it acts as an id selector; for example,
        // "editDialog" targets #editDialog.
        htmlContentBuilder.AppendHtml(string.Format(CultureInfo.CurrentCulture, " data-toggle=\"modal\" data-target=\"#{0}\">{1}</a>", modalInfo.DataTarget, translation));
        return htmlContentBuilder;
    }
}
