/*
 * Shows an empty user form and, on a valid post, creates the user and then sets its password in a
 * second call, redirecting to the overview's success page. Invalid input, or any exception from
 * either call, shows the form again with the posted values, the latter with a failure alert.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Controllers;
using Norlerex.Smart.Services.Hardware.Settings.Users;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationOverview;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;


using System;
namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationCreate
{
    public sealed class UserAdministrationCreateController : SettingsBaseController
    {
        readonly IUserService UserService;
        readonly ITranslationService TranslationService;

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
            // Validation errors show the form again without calling the service or adding an
            // alert.
            if (!ModelState.IsValid)
                return View("Index", viewModel);

            try
            {
                var user = viewModel.ToModel();
                // If ChangePassword then throws, the error view is shown even though
                // CreateOrUpdate has already finished.
                await UserService.CreateOrUpdate(user);
                // The validator has already checked that NewPassword is not empty and matches its
                // confirmation.
                await UserService.ChangePassword(user, viewModel.NewPassword);
                // The message key goes to SuccessIndex as a route value.
                return RedirectToAction("SuccessIndex", "UserAdministrationOverview", new { messageKey = "UserAdministrationCreateSuccessfullyCreated" });
            }
            catch (Exception e)
            {
                return View("Index", viewModel)
                .WithFailure(TranslationService, e);
            }
        }
    }
}
