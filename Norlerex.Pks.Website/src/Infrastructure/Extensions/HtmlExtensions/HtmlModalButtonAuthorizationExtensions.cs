/*
 * Writes a link that opens a Bootstrap modal, but only for users whose edit right the injected
 * IAuthorizationProvider confirms. Other users get an empty builder, so nothing appears. The
 * link's id, text and target come from a ModalIconButtonInfo taken from the view model through the
 * given expression.
 */
using System;
using System.Linq.Expressions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application;
using Norlerex.Pks.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlModalButtonAuthorizationExtensions
    {
        public static IHtmlContentBuilder AuthorizedButtonWithModalFor<TModel>(this IHtmlHelper<TModel> html, Expression<Func<TModel, ModalIconButtonInfo>> expression)
        {
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            var user = html.GetCurrentUser();
            bool isEditableByUser = authorizationProvider.IsAllowedToEdit(user);

            IHtmlContentBuilder contentBuilder = new HtmlContentBuilder();
            if (!isEditableByUser) return contentBuilder;

            var translationService = html.GetService<ITranslationService>();

            // Compiling the expression and invoking it on the view model yields the button info.
            // This is done anew on every call.
            var viewModel = expression.Compile().Invoke(html.ViewData.Model);

            //translate button content if not empty
            string buttonContent = "";
            // A null or empty Content leaves the link text empty instead of asking the translation
            // service for a key.
            if (!string.IsNullOrEmpty(viewModel.Content))
            {
                buttonContent = translationService.Translate(viewModel.Content);
            }

            //first part of <a>
            contentBuilder.AppendHtml(string.Format("<a href=\"{0}\" class=\"buttonLinkStyle\" style=\"white-space: normal;\" id=\"{1}\"", "#", viewModel.Content));

            //second part of <a> + closing tag
            contentBuilder.AppendHtml(string.Format(" data-toggle=\"modal\" data-target=\"#{0}\">{1}</a>", viewModel.DataTarget, buttonContent));

            return contentBuilder;
        }
    }
}
