/*
 * Deletes a user by id after loading it. Unknown users give 404 and users flagged as not editable
 * give 403. For other users, an audit entry is written, then the stored user is removed by its
 * UserId.
 */
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.Settings.Users.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Settings.Users.Api
{
    [ApiController]
    public sealed class UsersControllerDelete : ControllerBase
    {
        private readonly IUserServiceDb UserService;
        private readonly IApiAuditingService AuditCreation;

        public UsersControllerDelete(IUserServiceDb userService, IApiAuditingService auditCreation)
        {
            UserService = userService;
            AuditCreation = auditCreation;
        }

        [HttpDelete]
        [Route("/api/v1.0/settings/users/{userId}")]
        public IActionResult Delete(string userId)
        {
            var userToDelete = UserService.GetByUserId(userId);
            if (userToDelete == null)
                return NotFound();

            // Non-editable users are refused before any audit or delete happens, so nothing is
            // recorded for them.
            if (userToDelete.IsEditable == false)
                return Forbid();

            // The audit is written first, from the loaded entity, while the user still exists in
            // storage.
            AuditCreation.AuditDelete(userToDelete);
            UserService.Delete(userToDelete.UserId);

            return Ok();
        }
    }
}
