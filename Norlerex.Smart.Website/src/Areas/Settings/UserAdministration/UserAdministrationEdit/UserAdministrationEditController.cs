/*
 * Shows the edit form for one user and saves changes posted back from it. Index loads the user
 * through the user service and maps it to a view model. Edit checks model state and refuses to let
 * the signed-in user deactivate themselves. It then saves the user, changes the password when one
 * was set, and re-signs the current user in if they edited their own account. Every failure
 * renders the same Index view with a translated alert built from the exception.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Mvc.Core.Extensions.Security;
using Norlerex.Smart.Services.Hardware.Internal.Security;
using Norlerex.Smart.Services.Hardware.Settings.Users;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Security.Claims;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationEdit;

public sealed class UserAdministrationEditController : SettingsBaseController
{
    private readonly IUserService UserService;
    private readonly ITranslationService TranslationService;
    private readonly ISignInService SignInService;
    /// <summary>
    /// Hides the base Controller.HttpContext property, so every HttpContext use in this class reads
    /// this field.
    /// </summary>
    private readonly HttpContext HttpContext;

    public UserAdministrationEditController(IUserService userService, ITranslationService translationService,
        ISignInService signInService, IHttpContextAccessor httpContextAccessor)
    {
        UserService = userService;
        TranslationService = translationService;
        SignInService = signInService;
        // The context is read from the accessor once, when the controller is built.
        HttpContext = httpContextAccessor.HttpContext;
    }

    [HttpGet]
    public async Task<ActionResult> Index(string userId)
    {
        // The "norlerex" user can never be edited through this page, whatever its letter case.
        if (userId.IsTheSameIgnoreCase("norlerex")) return NotFound();
        try
        {
            User user = await UserService.GetUser(userId);
            UserEditViewModel model = UserEditViewModel.ToViewModel(user);

            return View("Index", model);
        }
        catch (Exception e)
        {
            // On failure the form gets only the requested UserId, so the view still knows which
            // user was meant.
            return View("Index", new UserEditViewModel() { UserId = userId }).WithFailure(TranslationService, e);
        }
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<ActionResult> Edit(UserEditViewModel userViewModel)
    {
        if (!ModelState.IsValid) return View("Index", userViewModel);
        // The self check compares ids ignoring case, and it runs before anything is saved.
        if (userViewModel.IsUserActive is false && HttpContext.User.GetUserId().IsTheSameIgnoreCase(userViewModel.UserId))
        {
            return View("Index", userViewModel).WithFailure(TranslationService.Translate("CanNotDeactivateSelfUsers"));
        }
        try
        {
            User editedUser = userViewModel.ToModel();
            // The user record is saved first, so the password change that follows works on the
            // stored user.
            await UserService.CreateOrUpdate(editedUser);                        

            if (userViewModel.IsPasswordSet) await UserService.ChangePassword(editedUser, userViewModel.NewPassword);

            // This claim check uses == and is case-sensitive, unlike the case-insensitive
            // deactivation check above.
            var userIdClaim = HttpContext.User.Claims.FirstOrDefault(x =>
                x.Type == ClaimTypes.NameIdentifier);
            if (userIdClaim is not null && userIdClaim.Value == userViewModel.UserId)
            {
                // Signing out and back in with the new UserName lets the signed-in session carry
                // the edited name.
                await SignInService.SignOut(HttpContext);
                await SignInService.SignIn(userIdClaim.Value, userViewModel.UserName, HttpContext);
            }
            return View("Index", userViewModel).WithSuccess(TranslationService.Translate("UserAdministrationEditSuccessfullyEdited"));
        }
        catch (Exception e)
        {
            return View("Index", userViewModel).WithFailure(TranslationService, e);
        }
    }
}
