/*
 * Fetches lists of audit change sets from a remote API. Each public load method reads one audit
 * URI from the configuration service and passes it to GetAuditLog, which sends a typed GET through
 * the readable gateway. A successful result yields the deserialized change sets. Any unsuccessful
 * result becomes a GatewayFailedException, so callers get either data or an exception and never a
 * result object. The two injected collaborators are the only state, and they are shared by every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Audit.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;

namespace Norlerex.Pks.Services.Hardware.Audit
{
    public sealed class AuditService : IAuditService
    {
        private readonly IReadableApiGateway ReadableApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public AuditService(IConfigurationService configurationService, IReadableApiGateway readableApiGateway)
        {
            ConfigurationService = configurationService;
            ReadableApiGateway = readableApiGateway;
        }

        public async Task<IEnumerable<AuditChangeSet>> LoadAstSettingsAudit()
        {
            // The URI is read again on each call rather than being stored in a field.
            Uri url = ConfigurationService.AuditAstSettingsUri;
            return await GetAuditLog(url);
        }

        public async Task<IEnumerable<AuditChangeSet>> LoadSecuritySettingsAudit()
        {
            Uri url = ConfigurationService.AuditSecuritySettingsUri;
            return await GetAuditLog(url);
        }

        public async Task<IEnumerable<AuditChangeSet>> LoadDateTimeSettingsAudit()
        {
            Uri url = ConfigurationService.AuditDateTimeSettingsUri;
            return await GetAuditLog(url);
        }

        public async Task<IEnumerable<AuditChangeSet>> LoadUserSettingsAudit()
        {
            Uri url = ConfigurationService.AuditUserSettingsUri;
            return await GetAuditLog(url);
        }

        public async Task<IEnumerable<AuditChangeSet>> LoadGeneralSettingsAudit()
        {
            Uri url = ConfigurationService.AuditGeneralSettingsUri;
            return await GetAuditLog(url);
        }

        public async Task<IEnumerable<AuditChangeSet>> LoadSequenceSettingsAudit()
        {
            Uri url = ConfigurationService.AuditSequenceSettingsUri;
            return await GetAuditLog(url);
        }

        public async Task<IEnumerable<AuditChangeSet>> LoadMqttSettingsAudit()
        {
            Uri url = ConfigurationService.AuditMqttSettingsUri;
            return await GetAuditLog(url);
        }

        public async Task<IEnumerable<AuditChangeSet>> LoadNetworkAudits()
        {
            Uri url = ConfigurationService.AuditNetwork;
            return await GetAuditLog(url);
        }

        public async Task<IEnumerable<AuditChangeSet>> LoadSequencesAudit()
        {
            Uri url = ConfigurationService.AuditSequences;
            return await GetAuditLog(url);
        }

        public async Task<IEnumerable<AuditChangeSet>> LoadBarCodeAudit()
        {
            Uri url = ConfigurationService.AuditBarcodes;
            return await GetAuditLog(url);
        }

        /// <summary>
        /// This reads AuditAstSettings, which is a different configuration property from the
        /// AuditAstSettingsUri used by LoadAstSettingsAudit.
        /// </summary>
        public async Task<IEnumerable<AuditChangeSet>> LoadAstSettings()
        {
            Uri url = ConfigurationService.AuditAstSettings;
            return await GetAuditLog(url);
        }

        public async Task<IEnumerable<AuditChangeSet>> LoadWebhookSettingsAudit()
        {
            Uri url = ConfigurationService.AuditWebhookSettingsUri;
            return await GetAuditLog(url);
        }

        private async Task<IEnumerable<AuditChangeSet>> GetAuditLog(Uri url)
        {
            // The first type argument is the expected success payload, and the second is the type
            // given for the failure side, which appears as result.FailureContent.
            var result = await ReadableApiGateway
                .GetAsync<IEnumerable<AuditChangeSet>, ErrorFailedDescription>(url);

            // The status code and failure content travel inside the exception, so callers of every
            // load method must catch it to see why a fetch failed.
            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            // On success the gateway's content is passed through with no further checks.
            return result.SuccessContent;
        }
    }
}
