/*
 * Stored user, adding KeyPhrase to User, plus copying of posted values onto itself.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.WebApi.Domain.Settings.Users.Storage
{
  public sealed class UserDb : User
  {
    public string? KeyPhrase { get; set; }
    public void MapProperties(User viewModel)
    {
      UserId = viewModel.UserId;
      UserName = viewModel.UserName;

      // Non-editable users keep their group and active flag; only the id and name change.
      if (IsEditable)
      {
        UserGroup = viewModel.UserGroup;
        IsUserActive = viewModel.IsUserActive;
      }
    }
  }
}
