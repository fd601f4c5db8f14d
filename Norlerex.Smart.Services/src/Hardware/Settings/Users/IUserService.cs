/*
 * Contract to list users, get or delete one by id, create or update one, change its password, and
 * create an API token returned as a string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.Services.Hardware.Settings.Users;

public interface IUserService
{
    Task<IEnumerable<User>> Users();
    Task<User> GetUser(string userId);
    Task ChangePassword(User user, string newPassword);
    Task<string> CreateApiToken(User user);
    Task DeleteUser(string userId);
    Task CreateOrUpdate(User user);
}
