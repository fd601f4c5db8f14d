/*
 * Reads the current area, controller and action from route data, detects the login page, and
 * exposes the request's user and services to views. It also reads a LocalizedDisplayNameAttribute
 * from a model property named by a lambda, and evaluates a lambda against the view's model.
 */
using System.Security.Claims;

using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Mvc.Core.Extensions.Filters;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.DependencyInjection;

using Newtonsoft.Json;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public static class HtmlHelperExtensions
    {
        private const string Area = "area";
        private const string Controller = "controller";
        private const string Action = "action";

        private const string LoginController = "Login";
        private const string AccountArea = "Account";
        private const string LoginIndexAction = "Index";

        public static string GetAreaFromRouteData(this IHtmlHelper helper)
        {
            return GetValueFromRouteData(helper, Area);
        }

        public static string GetControllerFromRouteData(this IHtmlHelper helper)
        {
            return GetValueFromRouteData(helper, Controller);
        }

        public static string GetActionFromRouteData(this IHtmlHelper helper)
        {
            return GetValueFromRouteData(helper, Action);
        }

        /// <summary>
        /// Callers need the key to be present: the route-value indexer yields null for a missing
        /// key, and ToString then throws.
        /// </summary>
        private static string GetValueFromRouteData(IHtmlHelper helper, string key)
        {
            return helper.ViewContext.RouteData.Values[key].ToString();
        }

        public static bool IsInLoginContext(this IHtmlHelper helper)
        {
            // Area is read with a null-conditional, so pages without an area return false;
            // controller and action must still exist. The comparisons are case-sensitive.
            return (helper.ViewContext.RouteData.Values[Area]?.ToString() == AccountArea) && (GetControllerFromRouteData(helper) == LoginController) &&
                   (GetActionFromRouteData(helper) == LoginIndexAction);
        }

        public static ClaimsPrincipal GetCurrentUser(this IHtmlHelper html)
        {
            return html.ViewContext.HttpContext.User;
        }

        /// <summary>
        /// Resolves from the request's service provider; an unregistered service gives default
        /// rather than an exception.
        /// </summary>
        public static TService GetService<TService>(this IHtmlHelper html)
        {
            return html.ViewContext.HttpContext.RequestServices.GetService<TService>();
        }

        public static string GetLocalizedDisplayName<TModel, TProperty>(this IHtmlHelper<TModel> html, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression)
        {
            Type type = typeof(TModel);

            // The cast needs the lambda body to be a direct member access such as m => m.Name; a
            // method call or conversion there throws. Only the last member name is used and is
            // looked up on TModel, so m => m.Address.City searches TModel for City.
            var member = (System.Linq.Expressions.MemberExpression)expression.Body;
            var propInfo = member.Member as System.Reflection.PropertyInfo;
            var propertyName = (propInfo != null) ? member.Member.Name : null;

            var attr = type.GetProperty(propertyName).GetCustomAttributes(typeof(LocalizedDisplayNameAttribute), true).SingleOrDefault() as LocalizedDisplayNameAttribute;

            // A property without the attribute gives an empty string.
            if (attr == null)
            {
                return string.Empty;
            }

            return attr.DisplayName;
        }

        public static object GetModelValueByExpression<TModel, TProperty>(this IHtmlHelper<TModel> html,
                    System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression)
        {
            // Compiles the expression on every call and applies it to the view's model, so a null
            // model with member access throws.
            var func = expression.Compile();
            return func(html.ViewData.Model);
        }
    }
}
