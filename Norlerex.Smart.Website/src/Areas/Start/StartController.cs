/*
 * Anonymous entry point that decides where a visitor goes first. Index asks key-value storage
 * whether a FirstStartupDate entry exists. It redirects to the InitialConfiguration area when the
 * entry is absent and to the Home area otherwise, passing returnUrl along in both cases.
 */
using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage;
using Norlerex.Smart.Website.Areas.Home;
using Norlerex.Smart.Website.Areas.InitialConfiguration;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Start;

[AllowAnonymous]
public class StartController : StartBaseController
{
    private readonly IKeyValueStorageService KeyValueStorageService;

    public StartController(IKeyValueStorageService keyValueStorageService)
    {
        KeyValueStorageService = keyValueStorageService;
    }

    [HttpGet]
    public async Task<IActionResult> Index(string returnUrl)
    {
        if (await IsFirstStartOfCustomerSite())
        {            
            // returnUrl travels as a route value, so the next controller can send the visitor on
            // afterwards.
            return RedirectToAction("Index", "InitialConfiguration", new { area = InitialConfigurationController.AreaName, returnUrl });
        }
        return RedirectToAction("Index", "Home", new { area = HomeBaseController.AreaName, returnUrl });
    }

    /// <summary>
    /// Virtual wrapper around HttpContext.SignOutAsync, so derived classes can replace the sign-out
    /// step.
    /// </summary>
    protected virtual Task SignOutAsync(string norlerexSecurityScheme)
    {
        return HttpContext.SignOutAsync(norlerexSecurityScheme);
    }

    /// <summary>
    /// returns if the Customersite is booting for first time or not
    /// </summary>
    public async Task<bool> IsFirstStartOfCustomerSite()
    {        
        string firstStart = await KeyValueStorageService.GetValueFromKey("FirstStartupDate");

        // A null value and an empty string both count as "never started", so either sends the
        // visitor to initial configuration.
        if (string.IsNullOrEmpty(firstStart))
        {            
            return true;
        }
        else
        {            
            return false;
        }        
    }
}
