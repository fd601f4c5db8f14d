/*
 * Declares user storage: list all, find by credentials, API token, user id or user name,
 * create-or-update, delete, change password, and count. It also has a duplicate user-name check
 * that takes the id of the user being edited. Lookup by name returns the User model, the other
 * lookups UserDb.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Pks.WebApi.Domain.Settings.Users.Storage
{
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
        Services.Hardware.Settings.Users.Model.User GetByUserName(string userName);
        int CurrentUserCount();
    }
}
