/*
 * Authenticates a user either by user name and password or by API token, and returns the User.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.WebApi.Infrastructure.Authentication;

public interface IUserAuthenticationService
{
    User AuthenticateByCredentials(string userName, string password);

    User AuthenticateByToken(string apiToken);
}
