/*
 * Action filter that requires the "security" module to be activated for HTTPS requests,
 * redirecting to that module's store page otherwise. Controllers on the allow list and all plain
 * HTTP requests pass unchecked.
 */
using Norlerex.Mvc.Core.Extensions.Routing;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Middleware
{
    public class LicenceFilter : IAsyncActionFilter
    {
        private static readonly HashSet<string> AllowedControllers =
            new HashSet<string>(
                new List<string>() { "Start", "Account", "InitialConfiguration", "SoftwareDetail", "Login" },
                StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Static, so it is shared by every filter instance. Once true it is never reset, so the
        /// activation service is no longer called.
        /// </summary>
        private static bool IsLicenced;

        private readonly IActivatableModulesService ActivatableModulesService;

        public LicenceFilter(IActivatableModulesService activatableModulesService)
        {
            ActivatableModulesService = activatableModulesService;
        }

        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            // Find out controller
            string controller = context.RouteData.GetControllerFromRouteData();

            if (AllowedControllers.Contains(controller))
            {
                await next();
                return;
            }

            await VerifyAllDevicesAreLicenced(context, next);
        }

        private async Task VerifyAllDevicesAreLicenced(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            if (!context.HttpContext.Request.IsHttps)
            {
                await next();
                return;
            }

            // While the flag is false, each HTTPS request queries the service again, so an
            // activation made later is noticed without a restart.
            if (!IsLicenced)
                IsLicenced = await ActivatableModulesService.IsActivated("security");
            if (!IsLicenced)
                context.Result = new RedirectToRouteResult(new RouteValueDictionary
                {
                    {"area", "NorlerexStore"},
                    {"controller", "SoftwareDetail"},
                    {"action", "Index"},
                    { "moduleId", "security" }
                });
            else
                await next();
        }
    }
}
