/*
 * Action filter that sends plain HTTP requests to the login page when the security settings forbid
 * HTTP. A few controllers, matched case-insensitively, are exempt, as is every request made while
 * a debugger is attached.
 */
using Norlerex.Mvc.Core.Extensions.Routing;
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Smart.Website.Infrastructure.Hub;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Middleware
{
    public class HttpRedirector : IAsyncActionFilter
    {
        private static readonly HashSet<string> AllowedControllers =
            new HashSet<string>(new List<string>() {  "Login", "Start", "Account", "InitialConfiguration", "StatusPage" },
                StringComparer.OrdinalIgnoreCase);

        // Properties
        private readonly ISecurityPermissionProvider SecurityPermissionProvider;

        // Constructor
        public HttpRedirector(ISecurityPermissionProvider securityPermissionProvider)
        {
            SecurityPermissionProvider = securityPermissionProvider;
        }

        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            // Find out controller
            string controller = context.RouteData.GetControllerFromRouteData();

            // Login is on this list, so the redirect target passes through without being
            // redirected again.
            if (AllowedControllers.Contains(controller) || Debugger.IsAttached)
            {
                await next();
                return;
            }

            await RedirectToLoginIfNecessary(context, next);
        }

        private async Task RedirectToLoginIfNecessary(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            // Settings are fetched on every request that reaches this point; nothing is cached in
            // this filter.
            SecuritySettings settings = await SecurityPermissionProvider.GetSecuritySettings();

            // Both conditions must hold to redirect: an HTTPS request, or HTTP with
            // AllowHttpRequests true, runs the action normally. Assigning context.Result instead
            // of calling next short-circuits the pipeline.
            if (!context.HttpContext.Request.IsHttps && !settings.AllowHttpRequests)
                context.Result = new RedirectToRouteResult(new RouteValueDictionary
                {
                    {"area", "Account"},
                    {"controller", "Login"},
                    {"action", "Index"}
                });
            else
                await next();
        }
    }
}
