/*
 * Renders a single-file Kendo upload widget for users with the edit right, and empty content for
 * everyone else.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application;
using Norlerex.Pks.Website.Infrastructure.Security;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlUploadExtensions
    {
        public static IHtmlContent AuthorizedUploadFor<TModel, TValue>(this IHtmlHelper<TModel> html,
        System.Linq.Expressions.Expression<System.Func<TModel, TValue>> expression, string acceptedFileExtensions)
        {
           var user = html.GetCurrentUser();
           var authorizationProvider = html.GetService<IAuthorizationProvider>();
            bool isEditableByUser = authorizationProvider.IsAllowedToEdit(user);
            // The widget name "file" and id "files" are fixed, so the posted form field is always
            // named file. The accept attribute limits the browser's file picker to the given
            // extensions, for example ".csv,.xml".
            if (isEditableByUser)
                return html.Kendo().Upload()
                    .Name("file")
                    .HtmlAttributes(new { id = "files", accept = acceptedFileExtensions })
                    .Multiple(false)
                    .Enable(true);



            // An empty builder renders nothing, so read-only users see no upload control at all.
            return new HtmlContentBuilder();
        }
    }
}
