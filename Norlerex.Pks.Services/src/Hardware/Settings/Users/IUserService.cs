/*
 * Declares user management: listing users, fetching and deleting by string id, changing a password
 * and creating an API token for a given User, and a create-or-update.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.Users
{
    public interface IUserService
    {
        Task<IEnumerable<User>> Users();
        Task<User> GetUser(string userId);
        Task ChangePassword(User user, string newPassword);
        Task<string> CreateApiToken(User user);
        Task DeleteUser(string userId);
        Task CreateOrUpdate(User user);
    }
}
