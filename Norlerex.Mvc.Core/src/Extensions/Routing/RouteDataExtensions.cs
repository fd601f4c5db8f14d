/*
 * Reads the area, controller and action names from route values. Also decides whether the route is
 * the login page, meaning area Account, controller Login and action Index, compared ignoring case.
 */
using Microsoft.AspNetCore.Routing;

using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Mvc.Core.Extensions.Routing
{
    public static class RouteDataExtensions
    {
        private const string Area = "area";
        private const string Controller = "controller";
        private const string Action = "action";

        private const string LogingController = "Login";
        private const string AccountArea = "Account";
        private const string LoginIndexAction = "Index";

        public static string GetAreaFromRouteData(this RouteData routeData) => GetValueFromRouteData(routeData, Area);

        public static string GetControllerFromRouteData(this RouteData routeData) => GetValueFromRouteData(routeData, Controller);

        public static string GetActionFromRouteData(this RouteData routeData) => GetValueFromRouteData(routeData, Action);

        /// <summary>
        /// The route value indexer gives null for a missing key, and calling ToString on that null
        /// throws NullReferenceException.
        /// </summary>
        private static string GetValueFromRouteData(RouteData routeData, string key) => routeData.Values[key].ToString();
        
        /// <summary>
        /// The area is read with a null check, so a route without an area fails this test instead
        /// of throwing; controller and action must be present.
        /// </summary>
        public static bool IsInLoginContext(this RouteData routeData) =>
            (routeData.Values[Area]?.ToString() ?? string.Empty).IsTheSameIgnoreCase(AccountArea) &&
            GetControllerFromRouteData(routeData).IsTheSameIgnoreCase(LogingController) &&
            GetActionFromRouteData(routeData).IsTheSameIgnoreCase(LoginIndexAction);
    }
}
