/*
 * Wraps the users endpoints of the REST api, reading through the read-only gateway and writing
 * through the read-write gateway. The uris come from the configuration service, which escapes the
 * id for the password, token and delete routes and throws ArgumentException for "." or ".." before
 * any request is sent. Each unsuccessful result becomes a GatewayFailedException with the status
 * code and the error description. CreateOrUpdate is the only method that changes its argument,
 * storing the id returned for a new user.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Internal.Security.Model;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Settings.Users
{
    /// <summary>
    /// Allows updates of the <see cref="User" /> model.
    /// </summary>
    public sealed class UserService : IUserService
    {
        /// <summary>
        /// The configuration service.
        /// </summary>
        private readonly IConfigurationService ConfigurationService;

        /// <summary>
        /// The api gateway.
        /// </summary>
        private readonly IReadableApiGateway Gateway;

        /// <summary>
        /// The api gateway.
        /// </summary>
        private readonly IReadWriteApiGateway WriteApiGateway;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserService" /> class.
        /// </summary>
        /// <param name="gateway">The gateway.</param>
        /// <param name="writeApiGateway">The gateway with write access.</param>
        /// <param name="configurationService">The configuration service.</param>
        public UserService(IReadableApiGateway gateway, IReadWriteApiGateway writeApiGateway,
            IConfigurationService configurationService)
        {
            Gateway = gateway;
            WriteApiGateway = writeApiGateway;
            ConfigurationService = configurationService;
        }

        /// <inheritdoc />
        public Task<IEnumerable<User>> Users() => GetUsersAsync();

        /// <summary>
        /// Loads all users from the api.
        /// </summary>
        /// <returns>Returns all registered users.</returns>
        private async Task<IEnumerable<User>> GetUsersAsync()
        {
            // The whole list is deserialized from one request and returned exactly as the api sent
            // it, with no filtering or sorting.
            var result = await Gateway.GetAsync<IEnumerable<User>, ErrorFailedDescription>(
                ConfigurationService.UsersSettingsUri);
            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }
        
        /// <inheritdoc />
        public async Task<User> GetUser(string userId)
        {
            // The id is appended to the string form of UsersSettingsUri, giving for example
            // .../settings/users/42 for userId "42". A null id gives a uri that ends in a slash.
            var uri = new Uri(ConfigurationService.UsersSettingsUri + "/" + userId);
            var result = await Gateway.GetAsync<User, ErrorFailedDescription>(uri);
            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }

        /// <inheritdoc />
        public async Task ChangePassword(User user, string newPassword)
        {
            // ChangePasswordUri escapes user.UserId, and the new password is sent in a Password
            // body as Keyphrase. A null user throws before any request is made.
            var result = await WriteApiGateway.PostAsync<string, ErrorFailedDescription>(
                ConfigurationService.ChangePasswordUri(user.UserId), new Password { Keyphrase = newPassword });

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <inheritdoc />
        public async Task<string> CreateApiToken(User user)
        {
            // Posts with no body, and the string the api returns on success is handed back
            // unchanged.
            var result = await WriteApiGateway.PostAsync<string, ErrorFailedDescription>(
                ConfigurationService.CreateApiTokenForUserNameUri(user.UserId), null);

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            return result.SuccessContent;
        }

        /// <inheritdoc />
        public async Task DeleteUser(string userId)
        {
            var result = await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(
                ConfigurationService.DeleteUserWithUserNameUri(userId));

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <inheritdoc />
        public async Task CreateOrUpdate(User user)
        {
            // Creating and updating share this one POST to the users uri, and this method does not
            // decide which case applies.
            var result = await WriteApiGateway.PostAsync<string, ErrorFailedDescription>(
                ConfigurationService.UsersSettingsUri,
                user);
            
            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            // Only a blank id is filled in. For example, a new user with UserId null is posted,
            // and the returned string, say "17", is stored in user.UserId. An existing id is kept
            // even if the api returns something else.
            if (string.IsNullOrWhiteSpace(user.UserId))
            {
                user.UserId = result.SuccessContent;
            }
        }
    }
}
