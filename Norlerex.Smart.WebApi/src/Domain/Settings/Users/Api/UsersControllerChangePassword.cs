/*
 * Sets a new password for an existing user by passing the posted Keyphrase to
 * IUserServiceDb.ChangePassword; empty, unknown or reserved ids all get 404.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.WebApi.Domain.Settings.Users.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Settings.Users.Api;

[ApiController]
public sealed class UsersControllerChangePassword(IUserServiceDb userService) : ControllerBase
{
  private readonly IUserServiceDb UserService = userService;

  [Route("/api/v1.0/settings/users/{userId}/changepassword")]
  [HttpPost]
  public IActionResult ChangePassword(SecuredUser securedUser, string userId)
  {
    if (string.IsNullOrEmpty(userId))
      return NotFound();

    // The id 'norlerex' is refused with 404, not 403, before any lookup, so that account's
    // password can't be changed here.
    if (userId.IsTheSameIgnoreCase("norlerex"))
      return NotFound();

    UserDb? user = UserService.GetByUserId(userId);
    if (user == null)
      return NotFound();

    UserService.ChangePassword(user, securedUser.Keyphrase);
    return Ok();
  }
}
