/*
 * Reads and saves the device's diagnostic settings as one DiagnosticSetting object at a single
 * configured address. GetSetting uses the readable gateway and returns the deserialized settings.
 * SaveSetting passes the whole object as the body of a post through the read-write gateway. Both
 * methods turn an unsuccessful result into a GatewayFailedException with the status code and
 * failure content.
 */
using Norlerex.Pks.Services.Hardware.Internal.Diagnostic.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.Diagnostic
{
    /// <summary>
    /// Diagnostic Settings Service
    /// </summary>
    public sealed class DiagnosticSettingsService : IDiagnosticSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="readGateway"></param>
        /// <param name="writeGateway"></param>
        /// <param name="configurationService"></param>
        public DiagnosticSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        public async Task<DiagnosticSetting> GetSetting()
        {
            // The configured URI is used as it is, with no path appended, and the same URI serves
            // the save.
            var result = await ReadGateway.GetAsync<DiagnosticSetting, ErrorFailedDescription>(ConfigurationService.DiagnosticSettingsUri);
            if (result.Succeeded)
                return result.SuccessContent;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveSetting(DiagnosticSetting setting)
        {
            // The reply is typed as DiagnosticSetting, but only its success flag is checked and
            // any returned settings are dropped. A caller that wants the stored values afterwards
            // must call GetSetting.
            var result = await WriteGateway.PostAsync<DiagnosticSetting, ErrorFailedDescription>(ConfigurationService.DiagnosticSettingsUri, setting);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
