/*
 * Gives access to the device's security settings at the configured security settings URI.
 * GetSecuritySettings and SaveSecuritySetting move the whole model. HttpIsAllowed and
 * WanAccessIsAllowed each perform their own full read and return one flag. Reads go through the
 * read-only gateway and the save through the read-write gateway. Any failure is raised as
 * GatewayFailedException with the status code and error description.
 */
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Settings.SecuritySettings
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
        /// Needing both flags means two requests; calling GetSecuritySettings once reads both from
        /// a single response.
        /// </summary>
        public async Task<bool> HttpIsAllowed()
        {
            // Model.SecuritySettings is qualified because, inside this namespace, the bare name
            // SecuritySettings resolves to the enclosing namespace, not to the class.
            var result = await ReadGateway.GetAsync<Model.SecuritySettings,ErrorFailedDescription>(ConfigurationService.SecuritySettingsUri);
            if (result.Succeeded) 
                return result.SuccessContent.AllowHttpRequests;
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        }

        public async Task<bool> WanAccessIsAllowed()
        {
            var result = await ReadGateway.GetAsync<Model.SecuritySettings, ErrorFailedDescription>(ConfigurationService.SecuritySettingsUri);
            if (result.Succeeded) 
                return result.SuccessContent.AllowNetworkRequestsFromWan;
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        }


        public async Task<Model.SecuritySettings> GetSecuritySettings()
        {
            var result = await ReadGateway.GetAsync<Model.SecuritySettings, ErrorFailedDescription>(ConfigurationService.SecuritySettingsUri);
            if (result.Succeeded) 
                return result.SuccessContent;
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
        
        public async Task SaveSecuritySetting(Model.SecuritySettings securitySettings)
        {
            // The whole model is posted, including the optional certificate and password as
            // currently set on the object.
            var result = await WriteGateway.PostAsync<Model.SecuritySettings,ErrorFailedDescription>(ConfigurationService.SecuritySettingsUri, securitySettings);
            if (!result.Succeeded) 
                throw new GatewayFailedException(result.StatusCode, result.FailureContent); 
                
        }
    }
}
