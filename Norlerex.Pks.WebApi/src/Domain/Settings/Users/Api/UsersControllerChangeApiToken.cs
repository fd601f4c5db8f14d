/*
 * Replaces a user's API token with a fresh random value, saves the user through the user storage
 * service and returns the new token. An empty id or an unknown user gives 404.
 */
using System;
using Norlerex.Pks.WebApi.Domain.Settings.Users.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Settings.Users.Api
{
    [ApiController]
    public sealed class UsersControllerChangeApiToken : ControllerBase
    {
        private readonly IUserServiceDb UserService;

        public UsersControllerChangeApiToken(IUserServiceDb userService)
        {
            UserService = userService;
        }

        [HttpPost]
        [Route("/api/v1.0/settings/users/{userId}/createapitoken")]
        public IActionResult ChangeApiToken(string userId)
        {

            if (string.IsNullOrEmpty(userId))
                return NotFound();

            var user = UserService.GetByUserId(userId);
            if (user == null)
                return NotFound();

            // A GUID's default text has 32 hex digits and four hyphens (36 characters), so
            // removing the hyphens leaves a 32-character token.
            user.ApiToken = Guid.NewGuid().ToString().Replace("-", "");
            UserService.UpdateOrCreate(user);
            return Ok(user.ApiToken);
        }
    }
}
