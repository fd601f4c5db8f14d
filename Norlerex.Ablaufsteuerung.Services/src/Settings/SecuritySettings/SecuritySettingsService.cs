/*
 * Reads and writes security settings through API gateways at SecuritySettingsUri. HttpIsAllowed,
 * WanAccessIsAllowed and GetSecuritySettings each make their own GET of the whole settings object.
 * The two flag methods return one field of that object. Saving posts either a typed object or a
 * ready string through the read-write gateway to the same address. Every failed gateway result
 * becomes a GatewayFailedException with the status code and failure content. The model is written
 * as Model.SecuritySettings because inside this namespace the bare name SecuritySettings would
 * resolve to the enclosing namespace instead of the class.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.SecuritySettings
{
    public sealed class SecuritySettingsService : ISecuritySettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public SecuritySettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Fetches the full settings and returns only AllowHttpRequests. Calling this and
        /// WanAccessIsAllowed makes two requests, which can see different stored values if a save
        /// happens in between.
        /// </summary>
        public async Task<bool> HttpIsAllowed()
        {
            var result = await ReadGateway.GetAsync<Model.SecuritySettings, ErrorFailedDescription>(ConfigurationService.SecuritySettingsUri);

            if (result.Succeeded)
                return result.SuccessContent.AllowHttpRequests;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Makes its own GET and returns AllowNetworkRequestsFromWan. Use GetSecuritySettings when
        /// both flags are needed from one snapshot.
        /// </summary>
        public async Task<bool> WanAccessIsAllowed()
        {
            var result = await ReadGateway.GetAsync<Model.SecuritySettings, ErrorFailedDescription>(ConfigurationService.SecuritySettingsUri);

            if (result.Succeeded)
                return result.SuccessContent.AllowNetworkRequestsFromWan;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Returns the whole settings object as read; a failed result throws.
        /// </summary>
        public async Task<Model.SecuritySettings> GetSecuritySettings()
        {
            var result = await ReadGateway.GetAsync<Model.SecuritySettings, ErrorFailedDescription>(ConfigurationService.SecuritySettingsUri);

            if (result.Succeeded)
                return result.SuccessContent;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Posts the typed object to the same address used for reading.
        /// </summary>
        public async Task SaveSecuritySetting(Model.SecuritySettings securitySettings)
        {
            var result = await WriteGateway.PostAsync<Model.SecuritySettings, ErrorFailedDescription>(ConfigurationService.SecuritySettingsUri, securitySettings);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Passes the caller's string straight to PostJsonStringAsync and does not build or check
        /// it here.
        /// </summary>
        public async Task SaveSecuritySetting(string securitySettings)
        {
            var result = await WriteGateway.PostJsonStringAsync<Model.SecuritySettings, ErrorFailedDescription>(ConfigurationService.SecuritySettingsUri, securitySettings);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }



    }
}
