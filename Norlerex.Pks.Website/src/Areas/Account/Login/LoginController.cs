using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Mvc.Core.Extensions.ModelStateDictionary;
using Norlerex.Pks.Services.Hardware.Internal.Security;
using Norlerex.Pks.Services.Hardware.Settings.Users;
using Norlerex.Pks.Website.Areas.Home;
using Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure.UserGroups;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Pks.Website.Infrastructure.GlobalMessages;
using Norlerex.Pks.Website.Infrastructure.Hub;
using Norlerex.Core.Internationalisation.Language;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Account.Login
{
	public sealed class LoginController : AccountBaseController
	{
    private readonly ITranslationService TranslationService;
		private readonly ISecurityPermissionProvider SecurityPermissionProvider;
		private readonly IUserService UserService;
		private readonly UpdateProviderForLogin UpdateProviderForLogin;
		private readonly AuthenticationAndSignIn AuthenticationAndSignIn;
		private readonly ISignInService SignInService;
		
		public LoginController (ITranslationService translationService, AuthenticationAndSignIn authenticationAndSignIn, ISecurityPermissionProvider securityPermissionProvider, ISignInService signInService, IUserService userService, UpdateProviderForLogin updateProvider)
		{
			TranslationService = translationService;
			AuthenticationAndSignIn = authenticationAndSignIn;
			SecurityPermissionProvider = securityPermissionProvider;
			SignInService = signInService;
			UpdateProviderForLogin = updateProvider;
			UserService = userService;
		}

		#region Routing Methods

		[AllowAnonymous]
		public async Task<IActionResult> Index(Uri returnUrl)
		{
			try
			{
				bool websiteHasSecureConnection = HttpContext.Request.IsHttps;
				if (!websiteHasSecureConnection && !SecurityPermissionProvider.IsHttpAccessAllowed)
				{
					HttpsRequiredModel httpsModel = new HttpsRequiredModel();
					httpsModel.HttpsUrl = new Uri(UriHelper.GetDisplayUrl(Request).Replace("http:", "https:", true, CultureInfo.InvariantCulture));
					return GlobalMessages.AddGlobalMessagesToViewResult(View("LoginHttpsRequired", httpsModel));
				}

				var loginModel = new LoginModel(returnUrl);
				loginModel.Name = await GetUserNameIfPossible();

        UpdateProviderForLogin.PrepareUpdateCheck(loginModel);
				return GlobalMessages.AddGlobalMessagesToViewResult(View("Login", loginModel));
			}
			catch (Exception e)
			{
				return GlobalMessages.AddGlobalMessagesToViewResult(View("Login", new LoginModel()).WithFailure(TranslationService, e));
			}
		}

		private async Task<string> GetUserNameIfPossible()
		{
			VisibleUserGroups visibleUserGroups = new VisibleUserGroups();
			var dtoUserList = await UserService.Users();
			List<Services.Hardware.Settings.Users.Model.User> filteredWithoutNorlerexUsers = dtoUserList.Where((Services.Hardware.Settings.Users.Model.User c) => visibleUserGroups.IsVisible(c.UserGroup)).ToList();
			if (filteredWithoutNorlerexUsers.Count == 1)
				return filteredWithoutNorlerexUsers[0].UserName;


			return string.Empty;
		}

		[HttpPost]
		[AllowAnonymous]
		[ValidateAntiForgeryToken]
		public async Task<IActionResult> LoginUser(LoginModel loginModel)
		{
			try
			{
				if (!ModelState.IsValid)
				{
					ModelState.AddModelError(TranslationService.Translate("LoginControllerInvalidNameOrPassword"));
					return View("Login", loginModel);
				}

				await AuthenticationAndSignIn.AuthenticationAndSignInUser(loginModel.Name, loginModel.Password, HttpContext);

				await UpdateProviderForLogin.SafeSetUpdate(loginModel);

				return RedirectToLocalOrHome(loginModel.ReturnUrl);
			}
			catch(Exception e)
			{
				ModelState.AddModelError(TranslationService, "AuthenticationError");
				return View("Login", loginModel).WithFailure(TranslationService, e);
			}
		}

		[AllowAnonymous]
		public async Task<IActionResult> Logout()
		{
			await SignInService.SignOut(HttpContext);
			return RedirectToAction(nameof(Index));
		}

		#endregion Routing Methods

		#region Public Methods

		public IActionResult RedirectToLocalOrHome(Uri redirectUrl)
		{
			return IsRedirectLocal(redirectUrl)
			  ? RedirectToLocal(redirectUrl)
			  : RedirectToHome();
		}

		#endregion Public Methods

		#region Methods

		private bool IsRedirectLocal(Uri redirectUrl)
		{
			return redirectUrl != null && !string.IsNullOrEmpty(redirectUrl.ToString()) && Url.IsLocalUrl(redirectUrl.ToString());
		}

		private IActionResult RedirectToHome()
		{
			return RedirectToAction("Index", "Home", new
			{
				area = HomeBaseController.AreaName
			});
		}

		private IActionResult RedirectToLocal(Uri redirectUrl)
		{
			return Redirect(redirectUrl.ToString());
		}

		#endregion Methods
	}
}
