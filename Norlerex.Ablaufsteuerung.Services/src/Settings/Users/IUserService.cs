/*
 * Declares user management under /settings/users: listing, fetching one, changing a password,
 * creating an API token, deleting, and creating or updating. Methods with their own ApiPath give a
 * full path template with a {userid} placeholder. GetUser and DeleteUser share one template and
 * differ only in ApiMethod. ChangePassword and CreateApiToken take a whole User rather than an id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Users.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Users
{
    [ApiPath("/settings/users")]
    public interface IUserService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<IEnumerable<User>> Users();

        [ApiPath("/settings/users/{userid}")]
        [ApiMethod(ApiMethod.Get)]
        Task<User> GetUser(string userId);

        [ApiPath("/settings/users/{userid}/changepassword")]
        [ApiMethod(ApiMethod.Post)]
        Task ChangePassword(User user, string newPassword);

        [ApiPath("/settings/users/{userid}/createapitoken")]
        [ApiMethod(ApiMethod.Post)]
        Task<string> CreateApiToken(User user);

        [ApiPath("/settings/users/{userid}")]
        [ApiMethod(ApiMethod.Delete)]
        Task DeleteUser(string userId);

        [ApiMethod(ApiMethod.Post)]
        Task CreateOrUpdate(User user);
    }
}
