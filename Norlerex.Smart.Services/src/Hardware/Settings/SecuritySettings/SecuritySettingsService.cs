/*
 * Reads and saves the single security settings record that the REST api holds at the configured
 * security settings uri. Reads go through the read-only gateway and writes through the separate
 * read-write gateway, and both use the same uri from the configuration service. Each getter sends
 * its own GET and nothing is cached, so calling HttpIsAllowed and then WanAccessIsAllowed makes
 * two requests, which may see two different states. Any unsuccessful gateway result is turned into
 * a GatewayFailedException that carries the status code and the error description.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Settings.SecuritySettings
{
    /// <inheritdoc cref="ISecuritySettingsService" />
    public sealed class SecuritySettingsService : ISecuritySettingsService
    {
        /// <summary>
        /// The api gateway.
        /// </summary>
        private readonly IReadableApiGateway ReadGateway;

        /// <summary>
        /// The api gateway.
        /// </summary>
        private readonly IReadWriteApiGateway WriteGateway;

        /// <summary>
        /// The well-known keys from the api access.
        /// </summary>
        private readonly IConfigurationService ConfigurationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecuritySettingsService" /> class.
        /// </summary>
        /// <param name="readGateway">The gateway.</param>
        /// <param name="writeGateway">The gateway with write access.</param>
        /// <param name="configurationService">The configuration service.</param>
        public SecuritySettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway,
            IConfigurationService configurationService)
        {
            // The dependencies are stored as given, with no null check, so a missing gateway or
            // configuration only fails when a method first uses it.
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        /// <inheritdoc />
        public async Task<bool> HttpIsAllowed()
        {
            // The whole settings record is fetched just to read one flag. On failure, the response
            // body is deserialized as ErrorFailedDescription.
            var result = await ReadGateway.GetAsync<Model.SecuritySettings, ErrorFailedDescription>(
                ConfigurationService.SecuritySettingsUri);

            if (result.Succeeded) return result.SuccessContent.AllowHttpRequests;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <inheritdoc />
        public async Task<bool> WanAccessIsAllowed()
        {
            var result = await ReadGateway.GetAsync<Model.SecuritySettings, ErrorFailedDescription>(
                ConfigurationService.SecuritySettingsUri);

            if (result.Succeeded) return result.SuccessContent.AllowNetworkRequestsFromWan;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <inheritdoc />
        public async Task<Model.SecuritySettings> GetSecuritySettings()
        {
            var result = await ReadGateway.GetAsync<Model.SecuritySettings, ErrorFailedDescription>(
                ConfigurationService.SecuritySettingsUri);

            if (result.Succeeded) return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <inheritdoc />
        public async Task SaveSecuritySetting(Model.SecuritySettings securitySettings)
        {
            // The caller's whole object is sent, so it should be a complete record, for example
            // one read by GetSecuritySettings and then changed. Only success matters here, and the
            // deserialized response content is ignored.
            var result = await WriteGateway.PostAsync<Model.SecuritySettings, ErrorFailedDescription>(
                ConfigurationService.SecuritySettingsUri, securitySettings);

            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
