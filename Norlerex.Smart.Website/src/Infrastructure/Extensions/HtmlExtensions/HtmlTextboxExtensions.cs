/*
 * Renders form inputs that are editable for users the authorization provider lets edit and
 * read-only for everyone else. Unlike the button helpers, these helpers show the field to every
 * user. Each one checks the current user, picks an anonymous attribute object with or without
 * readonly, and passes it to the shared validatable text box or editor helper.
 */
using Norlerex.Smart.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using System.Linq.Expressions;
using System.Security.Claims;
using Kendo.Mvc.UI.Fluent;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions;

public static class HtmlTextboxExtensions
{
    private const string TextBoxClass = "form-control form-control-lg rounded-0";

    /// <summary>
    /// Browsers treat any value of the readonly attribute as read-only, because only the
    /// attribute's presence counts.
    /// </summary>
    private const string TextboxReadonlyAttribute = "@readonly";

    public static IHtmlContent AuthorizedPasswordBoxTextBoxFor<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
    {
        ClaimsPrincipal user = html.GetCurrentUser();
        IAuthorizationProvider auth = html.GetService<IAuthorizationProvider>();
        bool isAllowed = auth.IsAllowedToEdit(user);

        object htmlAttr;
        if (isAllowed)
        {
            // The new-password autocomplete value asks the browser not to fill in a saved
            // password.
            htmlAttr = new { @class = TextBoxClass, type = "password", autocomplete = "new-password" };
        }
        else
        {
            htmlAttr = new { @class = TextBoxClass, @readonly = TextboxReadonlyAttribute, type = "password", autocomplete = "new-password" };
        }

        return html.ValidatableTextBoxFor(expression, "", htmlAttr);
    }

    public static IHtmlContent AuthorizedTextBoxFor<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
    {
        ClaimsPrincipal user = html.GetCurrentUser();
        IAuthorizationProvider auth = html.GetService<IAuthorizationProvider>();
        bool isAllowed = auth.IsAllowedToEdit(user);

        object htmlAttr;
        if (isAllowed)
        {
            htmlAttr = new { @class = TextBoxClass };
        }
        else
        {
            htmlAttr = new { @class = TextBoxClass, @readonly = TextboxReadonlyAttribute };
        }

        return html.ValidatableTextBoxFor(expression, "", htmlAttr);
    }

    public static IHtmlContent AuthorizedEditorFor<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
    {
        ClaimsPrincipal user = html.GetCurrentUser();
        IAuthorizationProvider auth = html.GetService<IAuthorizationProvider>();
        bool isAllowed = auth.IsAllowedToEdit(user);

        object htmlAttr;
        if (isAllowed)
        {
            // Editor helpers take their attributes nested under htmlAttributes, following the
            // EditorFor additional view data convention, whereas the text box helpers take them
            // flat.
            htmlAttr = new { htmlAttributes = new { @class = TextBoxClass } };
        }
        else
        {
            htmlAttr = new { htmlAttributes = new { @class = TextBoxClass, @readonly = TextboxReadonlyAttribute } };
            return html.ValidatableEditorFor(expression, htmlAttr);
        }

        return html.ValidatableEditorFor(expression, htmlAttr);
    }
}
