/*
 * Lets the signed-in user change their password. After model validation, the POST action loads the
 * user by the principal's id and checks the old password through the authentication service. Only
 * after that call returns does it ask the user service to store the new password. Any exception
 * along the way ends in the Index view with a failure alert translated from that exception.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Mvc.Core.Extensions.Security;
using Norlerex.Smart.Services.Hardware.Internal.Security;
using Norlerex.Smart.Services.Hardware.Settings.Users;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Areas.Account.ChangePassword
{
	public sealed class ChangePasswordController : AccountBaseController
	{
		private readonly ITranslationService TranslationService;
		private readonly IUserService UserService;
		private readonly IAuthenticationService AuthentificationService;

		public ChangePasswordController(ITranslationService translationService, IUserService userService, IAuthenticationService authentificationService)
		{
			TranslationService = translationService;
			UserService = userService;
			AuthentificationService = authentificationService;
		}

		[HttpGet]
		public IActionResult Index()
		{
			return View("Index", new PasswordChangeViewModel());
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public async Task<IActionResult> ChangePassword(PasswordChangeViewModel passwordChangeViewModel)
		{
			try
			{
				// Invalid input sends the user's entries back to the form so the validation
				// messages can be shown.
				if (!ModelState.IsValid)
					return View("Index", passwordChangeViewModel);

				var user = await UserService.GetUser(HttpContext.User.GetUserId());
				// The returned result is not inspected, so the change goes ahead unless this call
				// throws; the order matters because ChangePassword must not run before it.
				await AuthentificationService.Authenticate(new Norlerex.Smart.Services.Hardware.Internal.Security.Model.UserCredentails(user.UserName, passwordChangeViewModel.OldPassword));

				await UserService.ChangePassword(user, passwordChangeViewModel.NewPassword);

				// On success the submitted model goes back to the same view.
				return View("Index", passwordChangeViewModel)
					.WithSuccess($"{TranslationService.Translate("ChangePasswordSuccessfullyChanged")}");
			}
			catch (Exception e)
			{
				// No model is passed, so the form renders empty after a failure.
				return View("Index").WithFailure(TranslationService, e);
			}
		}
	}
}
