/*
 * Gets and saves the device's date and time setting through the API gateways, using the date-time
 * URI from the configuration service. Reads go through the read gateway, and both save overloads
 * go through the write gateway, one with a typed object and one with a prepared JSON string. Every
 * call that does not succeed raises a GatewayFailedException with the status code and failure
 * content.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DateTimeSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DateTimeSettings
{
    public sealed class DateTimeSettingsService :
        IDateTimeSettingsService
    {
        #region Constructors

        /// <summary>
        /// Only stores the dependencies; the fields are declared at the end of the class.
        /// </summary>
        public DateTimeSettingsService(
            IReadableApiGateway readGateway,
            IReadWriteApiGateway writeGateway,
            IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        #endregion Constructors

        public async Task<DateTimeSetting> GetDateTimeSetting()
        {
            // The URI is fetched from the configuration service at call time, not cached in this
            // class.
            var result = await ReadGateway
                .GetAsync<DateTimeSetting, ErrorFailedDescription>(ConfigurationService.DateTimeSettingsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveDateTimeSetting(DateTimeSetting dateTimeSetting)
        {
            // Only success is checked; whatever the server returns on success is discarded.
            var result = await WriteGateway
                .PostAsync<DateTimeSetting, ErrorFailedDescription>(
                        ConfigurationService.DateTimeSettingsUri,
                        dateTimeSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        public async Task SaveDateTimeSetting(string dateTimeSetting)
        {
            // The string is forwarded as given; this class does no JSON validation of its own.
            var result = await WriteGateway
                .PostJsonStringAsync<DateTimeSetting, ErrorFailedDescription>(
                        ConfigurationService.DateTimeSettingsUri,
                        dateTimeSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        #region Fields

        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        #endregion Fields
    }
}
