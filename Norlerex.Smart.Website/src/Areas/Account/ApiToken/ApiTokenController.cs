/*
 * Shows and regenerates the signed-in user's API token. Both actions load the user by the id taken
 * from the current principal, and every path renders the Index view. The GET action reads the
 * stored token into a view model. The POST action asks the user service to create a new token and
 * shows the returned value with a translated success alert. Any exception in the POST action gives
 * the Index view with no model and a failure alert.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Mvc.Core.Extensions.Security;
using Norlerex.Smart.Services.Hardware.Settings.Users;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Areas.Account.ApiToken
{
  public sealed class ApiTokenController : AccountBaseController
  {
    private readonly ITranslationService TranslationService;
    private readonly IUserService UserService;

    public ApiTokenController(ITranslationService translationService, IUserService userService)
    {
      TranslationService = translationService;
      UserService = userService;
    }

    [HttpGet]
    public async Task<IActionResult> Index()
    {
      // Only reads the stored token; nothing is changed on a GET.
      ApiTokenViewModel userProfileModelView = await GetCurrentUserProfile();
      return View("Index", userProfileModelView);
    }

    private async Task<ApiTokenViewModel> GetCurrentUserProfile()
    {
      var user = await UserService.GetUser(HttpContext.User.GetUserId());
      return new ApiTokenViewModel()
        {
          ApiToken = user.ApiToken 
        };
    }
    
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateApiToken()
    {
      ApiTokenViewModel apiTokenViewModel = new ApiTokenViewModel();
      // The model is built fresh rather than bound from the form, so an invalid state renders the
      // page with no token shown.
      if (!ModelState.IsValid)
        return View("Index", apiTokenViewModel);

      try
      {
        var user = await UserService.GetUser(HttpContext.User.GetUserId());
        // The value displayed is the one returned by CreateApiToken, not one read back from the
        // user.
        apiTokenViewModel.ApiToken = await UserService.CreateApiToken(user);

        return View("Index", apiTokenViewModel)
          .WithSuccess($"{TranslationService.Translate("ApiTokenSuccessfullyCreated")}");
      }
      catch (Exception)
      {
        // No model is passed, so the page renders without any token.
        return View("Index").WithFailure("RunTimeError");
      }
    }


  }
}
