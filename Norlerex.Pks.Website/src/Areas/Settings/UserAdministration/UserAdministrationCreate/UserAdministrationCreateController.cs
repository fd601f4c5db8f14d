/*
 * Serves the create-user form and handles its post. A valid post becomes a User, is saved, and
 * then gets its password set, after which the browser is redirected to the overview's success
 * page. A failure shows the form again with an alert.
 */
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.Users;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Settings.UserAdministration.UserAdministrationCreate
{
    public sealed class UserAdministrationCreateController : SettingsBaseController
    {
        private readonly IUserService UserService;
        private readonly ITranslationService TranslationService;

        public UserAdministrationCreateController(IUserService userService, ITranslationService translationService)
        {
            UserService = userService;
            TranslationService = translationService;
        }

        [HttpGet]
        public ActionResult Index()
        {
            var viewModel = new UserCreateViewModel();
            return View("Index", viewModel);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Create(UserCreateViewModel viewModel)
        {
            // Validation failures return the form unchanged so the field errors can be displayed.
            if (!ModelState.IsValid)
            {
                return View("Index", viewModel);
            }

            try
            {
                var model = viewModel.ToModel();

                // The user is saved first and the password is set in a separate call. If
                // ChangePassword throws, the user record from CreateOrUpdate already exists and
                // the form shows the failure.
                await UserService.CreateOrUpdate(model);
                await UserService.ChangePassword(model, viewModel.NewPassword);

                // The route value name and its value are the same translation key, carried as a
                // query value to the overview's success page.
                return RedirectToAction("SuccessIndex", "UserAdministrationOverview",
                        new { UserAdministrationCreateSuccessfullyCreated = "UserAdministrationCreateSuccessfullyCreated" });
            }
            catch (System.Exception e)
            {
                return View("Index", viewModel).WithFailure(TranslationService, e);
            }
        }
    }
}
