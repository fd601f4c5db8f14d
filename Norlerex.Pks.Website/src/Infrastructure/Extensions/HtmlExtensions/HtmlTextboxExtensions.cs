/*
 * Renders text, password and editor inputs whose editability follows the current user's edit right
 * from the injected IAuthorizationProvider. Each method builds an anonymous attribute object
 * holding the shared CSS class, with a readonly attribute added when the user may not edit. It
 * passes that object to ValidatableTextBoxFor or ValidatableEditorFor. Read-only inputs are still
 * posted with the form, so unlike the dropdown helper no hidden field is added.
 */
using System;
using System.Linq.Expressions;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application;
using Norlerex.Pks.Website.Infrastructure.Security;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlTextboxExtensions
    {
        private const string TextBoxClass = "form-control form-control-lg rounded-0";
        /// <summary>
        /// Browsers treat the readonly attribute as on whenever it is present, whatever its value.
        /// </summary>
        private const string TextboxReadonlyAttribute = "@readonly";
        /// <summary>
        /// Passed as the input's type attribute, so the password box masks what the user types.
        /// </summary>
        const string PasswordInputType = "password";

        public static IHtmlContent AuthorizedPasswordBoxTextBoxFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression)
        {
            var user = html.GetCurrentUser();
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            // The same permission check as the other helpers. The result only switches attributes,
            // so the input is always rendered.
            bool isEditableByUser = authorizationProvider.IsAllowedToEdit(user);


            object additionalViewData;
            if (isEditableByUser)
            {
                additionalViewData = new
                {
                    @class = TextBoxClass,
                    @type = PasswordInputType
                };
            }
            else
            {
                additionalViewData = new
                {
                    @class = TextBoxClass,
                    @readonly = TextboxReadonlyAttribute,
                    @type = PasswordInputType
                };
            }
            // The password box goes through the same validatable text box helper as the plain text
            // box, differing only by the type attribute.
            return html.ValidatableTextBoxFor(expression, "", additionalViewData);
        }
        
        public static IHtmlContent AuthorizedTextBoxFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression)
        {
            var user = html.GetCurrentUser();
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            bool isEditableByUser = authorizationProvider.IsAllowedToEdit(user);


            object additionalViewData;
            if (isEditableByUser)
            {
                additionalViewData = new
                {
                    @class = TextBoxClass
                };
            }
            else
            {
                additionalViewData = new
                {
                    @class = TextBoxClass,
                    @readonly = TextboxReadonlyAttribute
                };
            }
            return html.ValidatableTextBoxFor(expression, "", additionalViewData);
        }

        public static IHtmlContent AuthorizedEditorFor<TModel, TValue>(this IHtmlHelper<TModel> html,
            Expression<Func<TModel, TValue>> expression)
        {
            var user = html.GetCurrentUser();
            var authorizationProvider = html.GetService<IAuthorizationProvider>();
            bool isEditableByUser = authorizationProvider.IsAllowedToEdit(user);


            object additionalViewData;
            if (isEditableByUser)
            {
                // For editors the attributes are nested under htmlAttributes, the view-data key
                // that editor templates read their input attributes from. Text boxes take the
                // attributes directly.
                additionalViewData = new
                {
                    htmlAttributes = new
                    {
                        @class = TextBoxClass
                    }
                };
            }
            else
            {
                additionalViewData = new
                {
                    htmlAttributes = new
                    {
                        @class = TextBoxClass,
                        @readonly = TextboxReadonlyAttribute
                    }
                };
                return html.ValidatableEditorFor(expression, additionalViewData);
            }

            return html.ValidatableEditorFor(expression, additionalViewData);
        }
    }
}
