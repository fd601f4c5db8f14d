/*
 * Wraps the user settings endpoints: listing users, fetching one, creating or updating, deleting,
 * changing a password and creating an API token. Reads use the read gateway, and everything that
 * posts or deletes uses the read-write gateway. Each method makes one awaited call and turns a
 * failed result into a GatewayFailedException with status code and failure content. URIs come from
 * the configuration service, either as fixed properties or built from the user id.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Users
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Security.Model;
    using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Users.Model;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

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
        /// Returns the task from GetUsersAsync directly, so a gateway failure surfaces only when
        /// the caller awaits it.
        /// </summary>
        public Task<IEnumerable<User>> Users()
        {
            return GetUsersAsync();
        }

        private async Task<IEnumerable<User>> GetUsersAsync()
        {
            var result = await Gateway.GetAsync<IEnumerable<User>, ErrorFailedDescription>(ConfigurationService.UsersSettingsUri);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }

            return result.SuccessContent;
        }

        public async Task<User> GetUser(string userId)
        {
            // Appends the id as a path segment, for example a base of .../users and id 7 gives
            // .../users/7; the id is inserted as is, and the Uri constructor throws before any
            // request if the result is not a valid URI.
            var result = await Gateway.GetAsync<User, ErrorFailedDescription>(new System.Uri($"{ConfigurationService.UsersSettingsUri}/{userId}"));

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }

            return result.SuccessContent;
        }

        public async Task ChangePassword(User user, string newPassword)
        {
            // Posts a Password object wrapping the new keyphrase to a URI built from the user's
            // id; user must not be null because UserId is read first.
            var result = await WriteApiGateway.PostAsync<string, ErrorFailedDescription>(
                ConfigurationService.ChangePasswordUri(user.UserId), new Password { Keyphrase = newPassword });

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        public async Task<string> CreateApiToken(User user)
        {
            var uri = ConfigurationService.CreateApiTokenForUserNameUri(user.UserId);
            // Posts with a null body; the new token is the string returned as success content.
            var result = await WriteApiGateway.PostAsync<string, ErrorFailedDescription>(uri, null);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }

            return result.SuccessContent;
        }

        public async Task DeleteUser(string userId)
        {
            // The URI is derived from the id alone, so no User object is needed to delete.
            var uri = ConfigurationService.DeleteUserWithUserNameUri(userId);
            var result = await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(uri);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        /// <summary>
        /// Creation and update both post the whole user to the same users settings URI; the string
        /// reply matters only below.
        /// </summary>
        public async Task CreateOrUpdate(User user)
        {
            var result = await WriteApiGateway.PostAsync<string, ErrorFailedDescription>(
                ConfigurationService.UsersSettingsUri, user);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }

            // If the user had no id (null, empty or whitespace), the returned string becomes its
            // id, updating the caller's object in place; an existing id is kept even if the reply
            // differs.
            if (string.IsNullOrWhiteSpace(user.UserId))
            {
                user.UserId = result.SuccessContent;
            }
        }
    }
}
