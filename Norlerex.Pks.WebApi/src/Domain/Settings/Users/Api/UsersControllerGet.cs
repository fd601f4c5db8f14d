/*
 * Serves user reads on one route with an optional id. With no id it returns every stored user as a
 * list. With an id it returns that user or 404. Both paths only read through the user storage
 * service.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Users.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Settings.Users.Api
{
    [ApiController]
    public sealed class UsersControllerGet : ControllerBase
    {
        private readonly IUserServiceDb UserService;

        public UsersControllerGet(IUserServiceDb userService)
        {
            UserService = userService;
        }

        /// <summary>
        /// Because the segment is optional, both /settings/users and /settings/users/ with an empty
        /// id take the list branch.
        /// </summary>
        [HttpGet]
        [Route("/api/v1.0/settings/users/{userId?}")]
        public IActionResult Get(string userId)
        {
            if (string.IsNullOrEmpty(userId))
            {
                return GetAllUsers();
            }

            return GetSingleUser(userId);
        }

        private IActionResult GetSingleUser(string userId)
        {
            var user = UserService.GetByUserId(userId);
            if (user == null)
                return NotFound();

            return Ok(user);
        }

        private IActionResult GetAllUsers()
        {
            var list = UserService.GetAll();
            // Each stored entry is copied into a list typed as User. If there are no users, an
            // empty list is returned with 200, not 404.
            var viewList = new System.Collections.Generic.List<User>();
            foreach (var userDb in list)
            {
                viewList.Add(userDb);
            }
            return Ok(viewList);
        }
    }
}
