/*
 * Authenticates users by delegating credential and API-token lookups straight to the user storage
 * service and returning whatever that service finds.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.WebApi.Domain.Settings.Users.Storage;

namespace Norlerex.Smart.WebApi.Infrastructure.Authentication
{
    public sealed class UserAuthenticationService : IUserAuthenticationService
    {
        private readonly IUserServiceDb UserService;

        public UserAuthenticationService(IUserServiceDb userService)
        {
            this.UserService = userService;
        }

        /// <summary>
        /// Passes the pair on unchanged. Any matching or password checking happens inside
        /// GetByCredentials.
        /// </summary>
        public User AuthenticateByCredentials(string userName, string password)
        {
            return UserService.GetByCredentials(userName, password);
        }

        /// <summary>
        /// Resolves the user owning the given API token by delegating to storage. No checks are
        /// made here.
        /// </summary>
        public User AuthenticateByToken(string apiToken)
        {
            return UserService.GetByApiToken(apiToken);
        }
    }
}
