/*
 * Reads and writes the device's fieldbus settings as a FieldbusSettingDto. Reads go through the
 * read-only gateway and saves through the read-write gateway, both against the same configured
 * URI. Each method is one stateless round trip with no caching. Any unsuccessful result becomes a
 * GatewayFailedException that carries the status code and the error description.
 */
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings
{
    public class FieldbusSettingService : IFieldbusSettingService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;


        public FieldbusSettingService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }
        
 
        public async Task<FieldbusSettingDto> GetFieldbusSetting()
        {
            // SuccessContent is returned only when Succeeded is true; otherwise the status code
            // and the failure body go into the exception instead.
            var result = await ReadGateway.GetAsync<FieldbusSettingDto, ErrorFailedDescription>(ConfigurationService.FieldbusSettingsUri);
            if (result.Succeeded) 
                return result.SuccessContent;
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        
        public async Task SaveFieldbusSetting(FieldbusSettingDto fieldbusSetting)
        {
            // A successful post returns nothing, so a failed save shows up only as the thrown
            // exception.
            var result = await WriteGateway.PostAsync<FieldbusSettingDto,ErrorFailedDescription>(ConfigurationService.FieldbusSettingsUri, fieldbusSetting);
            if (!result.Succeeded) 
                throw new GatewayFailedException(result.StatusCode, result.FailureContent); ;
        }
    }
}
