/*
 * Deletes a user by id: unknown ids get 404, users whose IsEditable is false get 403 via Forbid,
 * and otherwise the deletion is audited and the user removed.
 */
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Smart.WebApi.Domain.Settings.Users.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Settings.Users.Api;

[ApiController]
public sealed class UsersControllerDelete(IUserServiceDb userService, IApiAuditingService auditCreation) : ControllerBase
{
  private readonly IUserServiceDb UserService = userService;
  private readonly IApiAuditingService AuditCreation = auditCreation;

  [Route("/api/v1.0/settings/users/{userId}")]
  [HttpDelete]
  public IActionResult Delete(string userId)
  {
    UserDb? user = UserService.GetByUserId(userId);
    if (user == null)
      return NotFound();

    if (!user.IsEditable)
      return Forbid();

    // The audit runs first, while the loaded user still exists in storage.
    AuditCreation.AuditDelete(user);
    UserService.Delete(user.UserId);
    return Ok();
  }
}
