/*
 * Registers the procedure settings row's audited properties with an injected audit creation
 * service. RegisterAudits hands that service a list of property selector expressions built by a
 * static helper, so nothing is registered until RegisterAudits is called.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create;

namespace Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage.Configuration;

public sealed class ProcedureSettingsAudit : IAuditProfile
{
    private readonly IAuditCreation AuditConfiguration;

    public ProcedureSettingsAudit(IAuditCreation auditConfiguration)
    {
        AuditConfiguration = auditConfiguration;
    }

    public void RegisterAudits()
    {
        // A new list is built on every call, so calling this twice passes the same three selectors
        // to the service twice.
        AuditConfiguration.CreateAudit(GetAuditExpressions());
    }

    /// <summary>
    /// Only these three properties are audited, so a new setting is tracked only if it is added
    /// here.
    /// </summary>
    private static List<Expression<Func<ProcedureSettingDb, object>>> GetAuditExpressions()
    {
        return new List<Expression<Func<ProcedureSettingDb, object>>>
        {
            generalSettings => generalSettings.AutoStartServer,
            generalSettings => generalSettings.IpAddressOrHostname,
            generalSettings => generalSettings.ServerPort
        };
    }
}
