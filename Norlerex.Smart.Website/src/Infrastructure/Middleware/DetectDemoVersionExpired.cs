/*
 * Action filter that lets requests through while the demo licence is valid or the runtime version
 * is licensed. Once the demo has expired, it redirects any controller outside a short allow list
 * to the licence settings page. A positive result is remembered in a static flag shared by all
 * instances, so later requests skip the licence service entirely.
 */
using Norlerex.Mvc.Core.Extensions.Routing;
using Norlerex.Smart.Services.Hardware.Internal.Demo;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Middleware
{
    public class DetectDemoVersionExpired : IAsyncActionFilter
    {
        private static readonly HashSet<string> AllowedControllers =
            new HashSet<string>(new List<string>() { "Login", "Start", "Account", "InitialConfiguration", "SoftwareStoreActivations", "SoftwareStoreIndustrie40", "SoftwareStoreUpdate", "Licence", "SoftwareBuy", "SoftwareDetail" },
                StringComparer.OrdinalIgnoreCase);

        private readonly IDemoLicenceService DemoLicenceService;

        /// <summary>
        /// Only ever set to true, after which it stays true for the life of the process.
        /// </summary>
        private static bool? IsLicenced;

        public DetectDemoVersionExpired(IDemoLicenceService demoLicenceService)
        {
            DemoLicenceService = demoLicenceService;
        }

        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            if (IsLicenced.HasValue && IsLicenced.Value)
            {
                await next();
                return;
            }

            DemoLicence info = await DemoLicenceService.GetLicenceInformation();

            if (info.IsValid || info.IsRuntimeVersionLicenced)
            {
                IsLicenced = true;
                await next();
                return;
            }

            // A licence that is neither valid nor expired falls through to the final next call.
            // The service is asked again on the next request because the flag stays unset.
            if (info.IsDemoExpired)
            {
                string controller = context.RouteData.GetControllerFromRouteData();

                if (AllowedControllers.Contains(controller))
                {
                    await next();
                    return;
                }

                // Setting context.Result without calling next stops the action. The Licence
                // controller is on the allow list, so the redirect itself is not blocked.
                RedirectToLicenceSettingsIfNecessary(context);
                return;
            }

            await next();
        }

        private static void RedirectToLicenceSettingsIfNecessary(ActionExecutingContext context)
        {
            context.Result = new RedirectToRouteResult(new RouteValueDictionary
           {
               { "area" , "Settings" },
               { "controller", "Licence" },
               { "action", "Index" }
           });
        }
    }
}
