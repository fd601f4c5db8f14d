/*
 * Sets a new password for one user from a POST body, passing the keyphrase to the user storage
 * service. Empty ids, unknown users and the reserved id checked below all give 404 instead of a
 * change.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Users.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Settings.Users.Api
{
    [ApiController]
    public sealed class UsersControllerChangePassword : ControllerBase
    {
        private readonly IUserServiceDb UserService;

        public UsersControllerChangePassword(IUserServiceDb userService)
        {
            UserService = userService;
        }

        [HttpPost]
        [Route("/api/v1.0/settings/users/{userId}/changepassword")]
        public IActionResult ChangePassword(SecuredUser securedUser, string userId)
        {
            // The id "norlerex" in any letter case is answered as not found, so that account's
            // password can never be changed through this route.
            if (string.IsNullOrEmpty(userId) || userId.IsTheSameIgnoreCase("norlerex"))
                return NotFound();

            var user = UserService.GetByUserId(userId);
            if (user == null)
                return NotFound();

            // Only the Keyphrase field of the request body is used here. How it is stored is up to
            // the storage service.
            UserService.ChangePassword(user, securedUser.Keyphrase);
            return Ok();
        }
    }
}
