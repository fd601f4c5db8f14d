/*
 * Loads five audit logs as collections of AuditChangeSet records. Each public method reads its
 * endpoint URI from the configuration service on every call, with no caching, and passes it to
 * GetAuditLog. GetAuditLog issues a GET through the readable gateway and unwraps the result, so a
 * caller gets either the content or a thrown GatewayFailedException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Audit.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Audit;

public sealed class AuditService : IAuditService
{
    /// <summary>
    /// Only GET access is injected, so this service can read audit data but has no way to write it.
    /// </summary>
    private readonly IReadableApiGateway ReadableApiGateway;
    private readonly IConfigurationService ConfigurationService;

    public AuditService(IConfigurationService configurationService, IReadableApiGateway readableApiGateway)
    {
        ConfigurationService = configurationService;
        ReadableApiGateway = readableApiGateway;
    }

    public async Task<IEnumerable<AuditChangeSet>> LoadSecuritySettingsAudit()
    {
        var url = ConfigurationService.AuditSecuritySettingsUri;
        return await GetAuditLog(url);
    }

    public async Task<IEnumerable<AuditChangeSet>> LoadUserSettingsAudit()
    {
        var url = ConfigurationService.AuditUserSettingsUri;
        return await GetAuditLog(url);
    }

    public async Task<IEnumerable<AuditChangeSet>> LoadGeneralSettingsAudit()
    {
        var url = ConfigurationService.AuditGeneralSettingsUri;
        return await GetAuditLog(url);
    }

    public async Task<IEnumerable<AuditChangeSet>> LoadProcedureSecurity()
    {
        var url = ConfigurationService.AuditProcedureSecurityUrl;
        return await GetAuditLog(url);
    }

    public async Task<IEnumerable<AuditChangeSet>> LoadProcedureSettings()
    {
        var url = ConfigurationService.AuditProcedureSettingsUrl;
        return await GetAuditLog(url);
    }

    /// <summary>
    /// All five loaders use this method. A failed result throws with the status code and with the
    /// error body read as ErrorFailedDescription. A successful result returns SuccessContent
    /// unchanged.
    /// </summary>
    private async Task<IEnumerable<AuditChangeSet>> GetAuditLog(Uri url)
    {
        var result = await ReadableApiGateway.GetAsync<IEnumerable<AuditChangeSet>, ErrorFailedDescription>(url);

        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        return result.SuccessContent;
    }
}
