/*
 * Exposes a POST endpoint that checks a user name and password and, on success, returns the user's
 * group, API token and ID. The checks run in a fixed order: both fields present, a matching user
 * found, the account active, and for service-group users a request from the local network. Each
 * failure ends in a 401, with a translated message for every case except missing fields.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Internal.Security.Model;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.WebApi.Domain.Settings.Users.Storage;
using Norlerex.Smart.WebApi.Infrastructure.Extensions;
using Norlerex.Smart.WebApi.Infrastructure.Validation;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Internal.UserAuthentification.Api;

public sealed class Credentials
{
    public string Password { get; set; }
    public string UserName { get; set; }
}

[ApiController]
[Route("/api/v1.0/internal/userauthentification")]
public sealed class UserAuthentificationController : ControllerBase
{
    private readonly ITranslationService TranslationService;
    private readonly HttpRequestFunctions HttpRequestFunctions;
    private readonly IUserServiceDb UserService;

    public UserAuthentificationController(IUserServiceDb userService, ITranslationService translationService,
        HttpRequestFunctions httpRequestFunctions)
    {
        UserService = userService;
        TranslationService = translationService;
        HttpRequestFunctions = httpRequestFunctions;
    }

    [HttpPost]
    public IActionResult Get(Credentials credentials)
    {
        // Empty or null fields get a bare 401 with no message, before any lookup is made.
        if (string.IsNullOrEmpty(credentials.UserName) || string.IsNullOrEmpty(credentials.Password))
            return Unauthorized();

        var userInDb = UserService.GetByCredentials(credentials.UserName, credentials.Password);
        if (userInDb is null)
            return Unauthorized(InvalidRequest.IsInvalid(TranslationService.Translate("InvalidCredentials")));
        if (!userInDb.IsUserActive)
            return Unauthorized(InvalidRequest.IsInvalid(TranslationService.Translate("AccountDeactivated")));

        // Only service accounts are also limited to local-network requests; other groups skip this
        // check.
        if (userInDb.UserGroup == UserGroup.NorlerexService)
        {
            if (!HttpRequestFunctions.IsLocalNetwork(HttpContext.Request))
            {
                return Unauthorized(InvalidRequest.IsInvalid(TranslationService.Translate("ServiceAccountDeactivatedOrNonLocal")));
            }
        }

        // Only group, token and ID are copied into the response, so no other field of the stored
        // user reaches the body.
        var userResult = new UserAuthenticationResult
        {
            UserGroup = userInDb.UserGroup,
            ApiToken = userInDb.ApiToken,
            UserId = userInDb.UserId
        };
        return Ok(userResult);
    }
}
