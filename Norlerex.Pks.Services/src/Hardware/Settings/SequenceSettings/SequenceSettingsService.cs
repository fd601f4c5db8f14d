/*
 * Loads and saves the device's sequence configuration at the configured sequence settings URI.
 * Reads go through the read-only gateway and the save through the read-write gateway. Each call is
 * a single request with no caching. Any unsuccessful response is raised as GatewayFailedException
 * carrying the status code and the error description.
 */
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Settings.SequenceSettings
{
    public sealed class SequenceSettingsService : ISequenceSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;


        public SequenceSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }
        
 
        public async Task<SequenceSetting> GetSequenceSetting()
        {
            // A null ActiveSequenceIdentifier in the returned setting means no sequence is active.
            var result = await ReadGateway.GetAsync<SequenceSetting, ErrorFailedDescription>(ConfigurationService.SequenceSettingsUri);
            if (result.Succeeded) 
                return result.SuccessContent;
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        
        public async Task SaveSequenceSetting(SequenceSetting sequenceSetting)
        {
            // The whole SequenceSetting is posted, so a null active sequence identifier is sent as
            // is.
            var result = await WriteGateway.PostAsync<SequenceSetting,ErrorFailedDescription>(ConfigurationService.SequenceSettingsUri, sequenceSetting);
            if (!result.Succeeded) 
                throw new GatewayFailedException(result.StatusCode, result.FailureContent); ;
        }
    }
}
