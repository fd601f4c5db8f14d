/*
 * Authenticates users by passing the lookup to the injected user store, either by a user name and
 * password pair or by an API token. Whatever the store returns is passed back unchanged.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Users.Storage;

namespace Norlerex.Pks.WebApi.Infrastructure.Authentication
{
    public sealed class UserAuthenticationService : IUserAuthenticationService
    {
        private readonly IUserServiceDb UserService;

        public UserAuthenticationService(IUserServiceDb userService)
        {
            UserService = userService;
        }

        public User AuthenticateByCredentials(string userName, string password)
        {
            return UserService.GetByCredentials(userName, password);
        }

        public User AuthenticateByToken(string apiToken)
        {
            return UserService.GetByApiToken(apiToken);
        }
    }
}
