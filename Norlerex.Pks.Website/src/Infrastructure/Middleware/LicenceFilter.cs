/*
 * Action filter that holds back requests until the PKSSimulation module is activated, redirecting
 * them to that module's software detail page. Non-Windows hosts and a fixed set of controllers
 * pass through unchecked.
 */
namespace Norlerex.Pks.Website.Infrastructure.Middleware;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Norlerex.Mvc.Core.Extensions.Routing;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

public class LicenceFilter : IAsyncActionFilter
{
    private readonly IActivatableModulesService ActivatableModulesService;

    public LicenceFilter(IActivatableModulesService activatableModulesService)
    {
        ActivatableModulesService = activatableModulesService;
    }

    public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        if(!OperatingSystem.IsWindows())
        {
            await next();
            return;
        }

        var controller = context.RouteData.GetControllerFromRouteData();

        // Compared without regard to case; the set includes SoftwareDetail, the redirect target,
        // so the redirect does not loop.
        if(AllowedAreas.Contains(controller))
        {
            await next();
            return;
        }

        await VerifyAllDevicesAreLicenced(context, next);
    }

    private async Task VerifyAllDevicesAreLicenced(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        // Only a positive answer is kept, in a static field shared by every filter instance. After
        // one success the service is not asked again, while a denial is rechecked on the next
        // request.
        if(!IsLicenced)
        {
            IsLicenced = await ActivatableModulesService.IsActivated("PKSSimulation");
        }

        if(!IsLicenced)
        {
            // Setting Result without calling next stops the action from running.
            context.Result = new RedirectToRouteResult(new
            {
                area = "NorlerexStore",
                controller = "SoftwareDetail",
                action = "Index",
                moduleId = "PKSSimulation"
            });

            return;
        }

        await next();
    }

    private static readonly HashSet<string> AllowedAreas = new(new List<string>
    {
        "Start",
        "Account",
        "InitialConfiguration",
        "SoftwareDetail",
        "Login"
    }, StringComparer.OrdinalIgnoreCase);

    private static bool IsLicenced;
}
