/*
 * Reads and saves the device date and time setting through the configured DateTimeSettingsUri. The
 * read gateway handles GET and the read-write gateway handles POST, both to that same URI. A
 * failed call in either direction throws GatewayFailedException with the status code and the
 * ErrorFailedDescription content.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;

namespace Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings
{
    public sealed class DateTimeSettingsService: IDateTimeSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public DateTimeSettingsService(IReadableApiGateway readGateway,
                                        IReadWriteApiGateway writeGateway,
                                        IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<DateTimeSetting> GetDateTimeSetting()
        {
            // On success the deserialized DateTimeSetting is returned at once. Otherwise control
            // falls through to the throw.
            var result = await ReadGateway.GetAsync<DateTimeSetting, ErrorFailedDescription>(ConfigurationService.DateTimeSettingsUri);

            if (result.Succeeded)
                return result.SuccessContent;

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveDateTimeSetting(DateTimeSetting dateTimeSetting)
        {
            // The whole setting, mode and CurrentDateTime, is posted together. The typed response
            // is discarded, so the caller's object is not updated.
            var result =
                await WriteGateway.PostAsync<DateTimeSetting, ErrorFailedDescription>(ConfigurationService.DateTimeSettingsUri, dateTimeSetting);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
