/*
 * Creates or updates a user from one POST: no UserId means a new editable user, otherwise the
 * stored record is updated unless it is missing or named 'norlerex' (404). Both paths are audited.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Smart.WebApi.Domain.Settings.Users.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Settings.Users.Api;

[ApiController]
public sealed class UsersControllerPost(IUserServiceDb userService, IApiAuditingService auditingService) : ControllerBase
{
  private readonly IUserServiceDb UserService = userService;
  private readonly IApiAuditingService AuditingService = auditingService;

  [Route("/api/v1.0/settings/users/{userId?}")]
  [HttpPost]
  public IActionResult Post(User user)
  {
    if (string.IsNullOrEmpty(user.UserId))
    {
      AuditingService.AuditCreate(user);
      return CreateNewUser(user);
    }
    else
    {
      UserDb? userDb = UserService.GetByUserId(user.UserId);

      if (userDb == null || userDb.UserName.IsTheSameIgnoreCase("norlerex"))
        return NotFound();

      // Changes are audited before MapProperties, so the audit still sees the old stored values
      // beside the incoming ones.
      AuditingService.AuditChanges(userDb, user);
      userDb.MapProperties(user);
      UserService.UpdateOrCreate(userDb);
      return Ok(userDb.UserId);
    }
  }

  private IActionResult CreateNewUser(User user)
  {
    // IsEditable is set before mapping so MapProperties also copies UserGroup and IsUserActive.
    UserDb newUser = new()
    {
      IsEditable = true
    };
    newUser.MapProperties(user);
    UserService.UpdateOrCreate(newUser);
    return Ok(newUser.UserId);
  }
}
