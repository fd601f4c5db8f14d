/*
 * User storage contract: list users; look one up by credentials, API token, id or name; delete by
 * id; update or create; change a password; check for a duplicate name while editing a user; and
 * count users.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.WebApi.Domain.Settings.Users.Storage;

public interface IUserServiceDb
{
    List<UserDb> GetAll();

    UserDb GetByCredentials(string userName, string password);

    UserDb GetByApiToken(string apiToken);

    void Delete(string userid);
    void UpdateOrCreate(UserDb user);
    UserDb GetByUserId(string userId);
    void ChangePassword(UserDb user, string newPassword);
    bool HasDuplicate(string editUserWithId, string userName);
    User GetByUserName(string userName);
    int CurrentUserCount();
}
