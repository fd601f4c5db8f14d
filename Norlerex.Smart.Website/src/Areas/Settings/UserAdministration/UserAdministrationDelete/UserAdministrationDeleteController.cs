/*
 * Handles user deletion in two steps. The GET Index refuses the signed-in user and users that are
 * not editable, redirecting to the overview with a failure key; otherwise it shows a confirmation
 * built by ReadOnlyUserViewModel. The POST DeleteUser deletes by UserId and redirects to the
 * overview with a success key. An exception in either step redisplays the confirmation view with a
 * failure alert.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Controllers;
using Norlerex.Smart.Services.Hardware.Settings.Users;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationDelete;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationOverview;
using Norlerex.Smart.Website.Infrastructure;
using Norlerex.Smart.Website.Infrastructure.Alerts;


using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Mvc.Core.Extensions.Security;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationDelete
{
    public sealed class UserAdministrationDeleteController : SettingsBaseController
    {
        readonly IUserService UserService;
        readonly ITranslationService TranslationService;

        public UserAdministrationDeleteController(IUserService userService, ITranslationService translationService)
        {
            UserService = userService;
            TranslationService = translationService;
        }

        [HttpGet]
        public async Task<ActionResult> Index(string userId)
        {
            try
            {
                // A user may not delete their own account; this check runs before the user is
                // loaded.
                if (HttpContext.User.GetUserId().IsTheSameIgnoreCase(userId))
                    return RedirectToAction("FailureIndex", "UserAdministrationOverview", new { messageKey = "CanNotDeleteSelfUsers" });

                var user = await UserService.GetUser(userId);
                var viewModel = ReadOnlyUserViewModel.ToViewModel(user, TranslationService);
                // Users marked as not editable are refused before the confirmation page is shown.
                if (! viewModel.IsEditable)
                    return RedirectToAction("FailureIndex", "UserAdministrationOverview", new { messageKey = "CanNotDeleteDefaultUsers" });
                return View("DeleteUser", viewModel);
            }
            catch (Exception e)
            {
                // The fallback model carries only the requested id, so the view has nothing else
                // to show.
                return View("DeleteUser", new ReadOnlyUserViewModel { UserId = userId })
                .WithFailure(TranslationService, e);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> DeleteUser(ReadOnlyUserViewModel viewModel)
        {
            // When the posted model fails validation, the confirmation is shown again and nothing
            // is deleted.
            if (!ModelState.IsValid)
                return View("DeleteUser", viewModel);

            try
            {
                await UserService.DeleteUser(viewModel.UserId);
                // Redirects to the overview's SuccessIndex and passes the message key as a route
                // value.
                return RedirectToAction("SuccessIndex", "UserAdministrationOverview", new { messageKey = "UserAdministrationDeleteSuccessfullyDeleted" });
            }
            catch (Exception e)
            {
                return View("DeleteUser", viewModel)
                .WithFailure(TranslationService, e);
            }
        }
    }
}
