/*
 * Handles a POST of a User. A blank UserId creates a new editable UserDb. Otherwise the existing
 * user is looked up, audited against the posted values, updated and saved. Both paths save through
 * UpdateOrCreate and return the item's UserId.
 */
using Microsoft.AspNetCore.Mvc;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.Settings.Users.Storage;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Pks.WebApi.Domain.Settings.Users.Api
{
    [ApiController]
    public sealed class UsersControllerPost : ControllerBase
    {
        private readonly IUserServiceDb UserService;
        private readonly IApiAuditingService AuditingService;

        public UsersControllerPost(IUserServiceDb userService, IApiAuditingService auditingService)
        {
            UserService = userService;
            AuditingService = auditingService;
        }

        [HttpPost]
        [Route("/api/v1.0/settings/users/{userId?}")]
        public IActionResult Post(User user)
        {
            // A null or empty UserId in the posted user selects the create path, which is audited
            // as a creation rather than as a change.
            if (string.IsNullOrEmpty(user.UserId))
            {
                AuditingService.AuditCreate(user);
                return CreateNewUser(user);
            }

            else
            {
                var item = UserService.GetByUserId(user.UserId);

                // An unknown id, or a user whose name equals the name of UserGroup.NorlerexService
                // ignoring case, both answer 404, so that account cannot be edited through this
                // action.
                if (item is null || item.UserName.IsTheSameIgnoreCase(nameof(UserGroup.NorlerexService)))
                    return NotFound();

                AuditingService.AuditChanges(item, user);

                item.MapProperties(user);

                UserService.UpdateOrCreate(item);

                return Ok(item.UserId);
            }
        }

        private IActionResult CreateNewUser(User user)
        {
            var item = new UserDb();
            item.IsEditable = true;

            item.MapProperties(user);

            UserService.UpdateOrCreate(item);

            return Ok(item.UserId);
        }
    }
}
