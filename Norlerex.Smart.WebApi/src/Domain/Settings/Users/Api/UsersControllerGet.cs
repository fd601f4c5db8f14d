/*
 * Serves one user or the whole list on GET, depending on whether the optional userId route segment
 * is present.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.WebApi.Domain.Settings.Users.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Settings.Users.Api;

[ApiController]
public sealed class UsersControllerGet(IUserServiceDb userService) : ControllerBase
{
  private readonly IUserServiceDb UserService = userService;

  [Route("/api/v1.0/settings/users/{userId?}")]
  [HttpGet]
  public IActionResult Get(string userId)
  {
    // A missing segment binds as null, and null or empty both mean list all.
    if (string.IsNullOrEmpty(userId))
    {
      return GetAllUsers();
    }
    return GetSingleUser(userId);
  }

  private IActionResult GetSingleUser(string userId)
  {
    User? user = UserService.GetByUserId(userId);
    if (user == null)
      return NotFound();

    return Ok(user);
  }

  private IActionResult GetAllUsers()
  {
    List<UserDb>? users = UserService.GetAll();
    // Each UserDb is added to a list whose element type is the base User.
    List<User> usersToShow = [];
    foreach (UserDb userWithPassword in users)
    {
      usersToShow.Add(userWithPassword);
    }

    return Ok(usersToShow);
  }
}
