/*
 * Deletes a user in two steps. The GET shows a confirmation page after refusing the signed-in user
 * and users that are not editable, sending both cases to the overview's failure page with a
 * message key. The POST deletes the user with the posted UserId and redirects to the overview's
 * success page. Service errors keep the confirmation view and add a failure alert.
 */
using System.Threading.Tasks;

using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Core.Base.Utilitites.Extensions;

using Norlerex.Mvc.Core.Extensions.Security;
using Norlerex.Pks.Services.Hardware.Settings.Users;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Settings.UserAdministration.UserAdministrationDelete
{
    public sealed class UserAdministrationDeleteController : SettingsBaseController
    {
        private readonly IUserService UserService;
        private readonly ITranslationService TranslationService;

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
                // The signed-in user's id is compared to the requested id case-insensitively, so
                // "Admin" and "admin" count as the same user and cannot delete themselves.
                if (HttpContext.User.GetUserId().IsTheSameIgnoreCase(userId))
                {
                    return RedirectToAction("FailureIndex", "UserAdministrationOverview",
                        new { CanNotDeleteSelfUsers = "CanNotDeleteSelfUsers" });
                }

                // The user must be loaded before the editable check, because that flag comes from
                // the stored user.
                var user = await UserService.GetUser(userId);
                var viewModel = ReadOnlyUserViewModel.ToViewModel(user, TranslationService);

                // Users marked not editable are refused before the confirmation page is ever
                // shown.
                if (!viewModel.IsEditable)
                {
                    return RedirectToAction("FailureIndex", "UserAdministrationOverview",
                        new { CanNotDeleteDefaultUsers = "CanNotDeleteDefaultUsers" });
                }

                return View("DeleteUser", viewModel);
            }
            catch (System.Exception e)
            {
                // When loading fails, a model holding only the requested UserId is built, so the
                // view can still render next to the failure alert.
                var viewModel = new ReadOnlyUserViewModel() { UserId = userId };
                return View("DeleteUser", viewModel).WithFailure(TranslationService, e);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> DeleteUser(ReadOnlyUserViewModel viewModel)
        {
            // The validator requires a non-empty UserId; without one the confirmation page is
            // shown again.
            if (!ModelState.IsValid)
            {
                return View("DeleteUser", viewModel);
            }

            try
            {
                // The deletion uses only the posted UserId; the other fields of the model are
                // display data.
                await UserService.DeleteUser(viewModel.UserId);

                return RedirectToAction("SuccessIndex", "UserAdministrationOverview",
                        new { UserAdministrationDeleteSuccessfullyDeleted = "UserAdministrationDeleteSuccessfullyDeleted" });
            }
            catch (System.Exception e)
            {
                return View("DeleteUser", viewModel).WithFailure(TranslationService, e);
            }
        }
    }
}
