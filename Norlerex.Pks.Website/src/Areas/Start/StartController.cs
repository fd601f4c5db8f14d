/*
 * Decides where a visitor to this controller's Index lands. If key-value storage has no
 * FirstStartupDate value, they go to initial configuration; otherwise they go to the toolbox
 * overview. The incoming returnUrl is passed along either way.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage;
using Norlerex.Pks.Website.Areas.InitialConfiguration;
using Norlerex.Pks.Website.Areas.Toolbox;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.PKS.Website.Areas.Start
{
    /// <summary>
    /// The default route in Startup maps the bare site root to this controller's Index, so it has
    /// to be reachable before anyone has logged in.
    /// </summary>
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
                return RedirectToAction("Index", "InitialConfiguration", new { area = InitialConfigurationController.AreaName, returnUrl });
            }

            return RedirectToAction("Index", "Overview", new { area = ToolboxBaseController.AreaName, returnUrl });
        }

        /// <summary>
        /// Signs out of the given scheme through the current HttpContext; being virtual, a subclass
        /// can replace it.
        /// </summary>
        protected virtual Task SignOutAsync(string norlerexSecurityScheme)
        {
            return HttpContext.SignOutAsync(norlerexSecurityScheme);
        }

        /// <summary>
        /// A null or empty stored value both count as first start; any non-empty value counts as
        /// already configured, whatever it contains.
        /// </summary>
        public async Task<bool> IsFirstStartOfCustomerSite()
        {
            string firstStart = await KeyValueStorageService.GetValueFromKey("FirstStartupDate");

            if (string.IsNullOrEmpty(firstStart))
            {
                return true;
            }

            return false;
        }
    }
}
