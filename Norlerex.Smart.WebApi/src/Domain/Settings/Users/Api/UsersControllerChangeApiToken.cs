/*
 * Replaces a user's API token with a new GUID, saves the user and returns the token; an empty or
 * unknown id yields 404.
 */
using Norlerex.Smart.WebApi.Domain.Settings.Users.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Settings.Users.Api;

[ApiController]
public sealed class UsersControllerChangeApiToken(IUserServiceDb userService) : ControllerBase
{
  private readonly IUserServiceDb UserService = userService;

  [Route("/api/v1.0/settings/users/{userId}/createapitoken")]
  [HttpPost]
  public IActionResult ChangeApiToken(string userId)
  {
    if (string.IsNullOrEmpty(userId))
      return NotFound();

    UserDb? user = UserService.GetByUserId(userId);
    if (user == null)
      return NotFound();

    // Default GUID text has 36 characters, and dropping its four hyphens leaves 32 hex digits.
    user.ApiToken = Guid.NewGuid().ToString().Replace("-", "", StringComparison.InvariantCultureIgnoreCase);
    UserService.UpdateOrCreate(user);
    return Ok(user.ApiToken);
  }

}
