/*
 * Checks posted credentials for an internal login endpoint and, if every check passes, returns the
 * user's group, API token and id. The checks run in a fixed order: empty fields, then the user
 * lookup, then whether the account is active, then, for the NorlerexService group only, a
 * local-network and diagnostic-setting gate. The first check that fails ends the request with 401.
 * Failures after the lookup carry a translated message wrapped by InvalidRequest.IsInvalid, while
 * empty fields get a bare 401.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.Security.Model;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage.Services;
using Norlerex.Pks.WebApi.Domain.Settings.Users.Storage;
using Norlerex.Pks.WebApi.Infrastructure.Extensions;
using Norlerex.Pks.WebApi.Infrastructure.Validation;

using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Internal.UserAuthentification.Api
{
    [ApiController]
    [Route("/api/v1.0/internal/userauthentification")]
    public sealed class UserAuthentificationController : ControllerBase
    {
        private readonly IUserServiceDb UserService;

        private readonly ITranslationService TranslationService;

        private readonly IDiagnosticSettingsServiceDb DiagnosticSettingsService;

        private readonly HttpRequestFunctions HttpRequestFunctions;

        public UserAuthentificationController(IUserServiceDb userService, ITranslationService translationService, IDiagnosticSettingsServiceDb diagnosticSettingsService, HttpRequestFunctions httpRequestFunctions)
        {
            UserService = userService;
            TranslationService = translationService;
            DiagnosticSettingsService = diagnosticSettingsService;
            HttpRequestFunctions = httpRequestFunctions;
        }

        /// <summary>
        /// This action is a POST despite its name, and ApiController binds the complex Credentials
        /// parameter from the request body.
        /// </summary>
        [HttpPost]
        public IActionResult Get(Credentials credentials)
        {
            // Rejecting a missing name or password here skips the database lookup and returns 401
            // without a body.
            if (string.IsNullOrEmpty(credentials.UserName) || string.IsNullOrEmpty(credentials.Password))
            {
                return Unauthorized();
            }

            // The lookup matches on both name and password, so a null result covers both an
            // unknown name and a wrong password, and both get the same message.
            var userInDb = UserService.GetByCredentials(credentials.UserName, credentials.Password);

            if (userInDb == null)
            {
                return Unauthorized(InvalidRequest.IsInvalid(TranslationService.Translate("InvalidCredentials")));
            }

            // This check only runs after the credentials have matched, so only a caller with
            // correct credentials receives the deactivated message.
            if (!userInDb.IsUserActive)
            {
                return Unauthorized(InvalidRequest.IsInvalid(TranslationService.Translate("AccountDeactivated")));
            }

            // Service-group accounts need both a local-network request and
            // ShouldEnableVendorAccounts set to true; if either fails they get one shared message,
            // and the setting is read again on each login.
            if (userInDb.UserGroup == Pks.Services.Hardware.Settings.Users.Model.UserGroup.NorlerexService)
            {
                if (!HttpRequestFunctions.IsLocalNetwork(HttpContext.Request)
                    || !DiagnosticSettingsService.GetDiagnosticSetting().ShouldEnableVendorAccounts)
                {
                    return Unauthorized(InvalidRequest.IsInvalid(TranslationService.Translate("ServiceAccountDeactivatedOrNonLocal")));
                }
            }

            // Only these three fields leave the server; the submitted password is not echoed back.
            var result = new UserAuthenticationResult
                             {
                                 UserGroup = userInDb.UserGroup,
                                 ApiToken = userInDb.ApiToken,
                                 UserId = userInDb.UserId
                             };

            return Ok(result);
        }
    }
}
