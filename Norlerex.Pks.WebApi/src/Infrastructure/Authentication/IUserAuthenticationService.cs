/*
 * Authenticates a user either by user name and password or by an API token, returning the User.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Pks.WebApi.Infrastructure.Authentication
{
    public interface IUserAuthenticationService
    {
        User AuthenticateByCredentials(string userName, string password);

        User AuthenticateByToken(string apiToken);
    }
}
