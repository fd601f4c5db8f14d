/*
 * Loads a user into the edit form, saves the form back, and changes the password only when a new
 * one was entered. When the edited user is the signed-in user, the sign-in is renewed with the
 * edited name. The id "norlerex", compared case-insensitively, gets a 404 on both GET and POST.
 * Users cannot deactivate themselves.
 */
using System.Linq;
using System.Threading.Tasks;

using Norlerex.Core.Base.Utilitites.Extensions;

using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Mvc.Core.Extensions.Security;

using Norlerex.Core.Internationalisation.Language;

using Norlerex.Pks.Services.Hardware.Internal.Security;
using Norlerex.Pks.Services.Hardware.Settings.Users;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

using Norlerex.Pks.Website.Infrastructure.Alerts;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Settings.UserAdministration.UserAdministrationEdit
{
    public sealed class UserAdministrationEditController : SettingsBaseController
    {
        private readonly IUserService UserService;
        private readonly ITranslationService TranslationService;
        private readonly ISignInService SignInService;
        /// <summary>
        /// This field takes the context from the accessor at construction and hides the
        /// controller's own HttpContext property, so every method in this class reads the field.
        /// </summary>
        private readonly HttpContext HttpContext;

        public UserAdministrationEditController(IUserService userService, ITranslationService translationService,
            ISignInService signInService, IHttpContextAccessor httpContextAccessor)
        {
            UserService = userService;
            TranslationService = translationService;
            SignInService = signInService;
            HttpContext = httpContextAccessor.HttpContext;
        }

        [HttpGet]
        public async Task<ActionResult> Index(string userId)
        {
            // This id is refused before any lookup, so its user can never be loaded into the form.
            if (userId.IsTheSameIgnoreCase("norlerex"))
            {
                return NotFound();
            }

            try
            {
                User user = await UserService.GetUser(userId);
                var model = UserEditViewModel.ToViewModel(user);

                return View("Index", model);
            }
            catch (System.Exception e)
            {
                // On a load failure the form is shown with only the requested UserId and a failure
                // alert.
                var viewModel = new UserEditViewModel { UserId = userId };
                return View("Index", viewModel).WithFailure(TranslationService, e);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Edit(UserEditViewModel userViewModel)
        {
            // The same id is refused on post as well, so a hand-built request cannot edit that
            // user either.
            if (userViewModel.UserId.IsTheSameIgnoreCase("norlerex"))
            {
                return NotFound();
            }

            if (!ModelState.IsValid)
            {
                return View("Index", userViewModel);
            }

            // Setting IsUserActive to false on the signed-in user's own record is rejected before
            // anything is saved.
            if (!userViewModel.IsUserActive && HttpContext.User.GetUserId().IsTheSameIgnoreCase(userViewModel.UserId))
            {
                return View("Index", userViewModel).WithFailure(TranslationService.Translate("CanNotDeactivateSelfUsers"));
            }

            try
            {
                User editedUser = userViewModel.ToModel();
                // The edited fields are saved first; a password change follows only if one was
                // entered.
                await UserService.CreateOrUpdate(editedUser);

                // IsPasswordSet is false for a null or empty NewPassword, so a blank password
                // field skips ChangePassword.
                if (userViewModel.IsPasswordSet)
                {
                    await UserService.ChangePassword(editedUser, userViewModel.NewPassword);
                }

                // This is the standard name-identifier claim type URI, which carries the signed-in
                // user's id.
                var userIdClaim = HttpContext.User.Claims.FirstOrDefault(x =>
                    x.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier");

                // When users edit themselves, signing out and back in with the new user name
                // rebuilds their claims, so the changed name shows without a fresh login. The id
                // comparison here is case-sensitive, unlike the checks above.
                if (userIdClaim != null && userIdClaim.Value == userViewModel.UserId)
                {
                    await SignInService.SignOut(HttpContext);
                    await SignInService.SignIn(userIdClaim.Value, userViewModel.UserName, HttpContext);
                }

                // After success the edit form stays open with the submitted values and a success
                // alert.
                return View("Index", userViewModel).WithSuccess(TranslationService.Translate("UserAdministrationEditSuccessfullyEdited"));
            }
            catch (System.Exception e)
            {
                return View("Index", userViewModel).WithFailure(TranslationService, e);
            }
        }
    }
}
