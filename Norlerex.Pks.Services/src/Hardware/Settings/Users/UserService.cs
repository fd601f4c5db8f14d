/*
 * Wraps the users settings API: listing and fetching users, creating or updating, deleting,
 * changing passwords and issuing API tokens. Reads go through the read gateway and writes through
 * the read-write gateway, and every address comes from the configuration service. Each call checks
 * the gateway result and throws GatewayFailedException with the status code and error body when it
 * did not succeed.
 */
using Norlerex.Pks.Services.Hardware.Internal.Security.Model;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Settings.Users
{
    public sealed class UserService : IUserService
    {
        private readonly IReadableApiGateway Gateway;
        private readonly IReadWriteApiGateway WriteApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public UserService(IReadableApiGateway gateway, IReadWriteApiGateway writeApiGateway, IConfigurationService configurationService)
        {
            Gateway = gateway;
            WriteApiGateway = writeApiGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Forwards directly to GetUsersAsync, so the returned task is that method's task.
        /// </summary>
        public Task<IEnumerable<User>> Users() => GetUsersAsync();

        private async Task<IEnumerable<User>> GetUsersAsync()
        {
            var result = await Gateway.GetAsync<IEnumerable<User>, ErrorFailedDescription>(ConfigurationService.UsersSettingsUri);

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }



        public async Task<User> GetUser(string userId)
        {
            // The id is appended without escaping to the string form of the collection address, so
            // id "7" gives ".../settings/users/7".
            var result = await Gateway.GetAsync<User, ErrorFailedDescription>(new System.Uri(ConfigurationService.UsersSettingsUri + "/" + userId));

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }

        public async Task ChangePassword(User user, string newPassword)
        {
            // The new password travels in the body as the Keyphrase of a Password object; the
            // user's id goes into the escaped path.
            var result = await WriteApiGateway.PostAsync<string, ErrorFailedDescription>(ConfigurationService.ChangePasswordUri(user.UserId), new Password { Keyphrase = newPassword });

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task<string> CreateApiToken(User user)
        {
            // Posts an empty body; the token is the plain string content of a successful reply.
            var result = await WriteApiGateway.PostAsync<string, ErrorFailedDescription>(ConfigurationService.CreateApiTokenForUserNameUri(user.UserId), null);

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }

        public async Task DeleteUser(string userId)
        {
            var result = await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(ConfigurationService.DeleteUserWithUserNameUri(userId));

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task CreateOrUpdate(User user)
        {
            // The same POST to the collection address is used whether or not the user already has
            // an id.
            var result = await WriteApiGateway.PostAsync<string, ErrorFailedDescription>(ConfigurationService.UsersSettingsUri, user);

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            // Fills in the caller's object for a new user: if UserId was null or blank and the
            // reply body is "12", user.UserId becomes "12". An existing id is left untouched.
            if (string.IsNullOrWhiteSpace(user.UserId))
            {
                user.UserId = result.SuccessContent;
            }
        }
    }
}
