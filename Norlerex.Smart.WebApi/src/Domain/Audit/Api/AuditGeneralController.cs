/*
 * Serves audit histories over HTTP GET without changing anything. Each action passes a fixed table
 * name to IQueryAuditsHistory.GetForTable and returns the resulting change-set list with a 200 OK.
 * Routes are absolute paths under /api/v1.0/audits, and each string must match the table name the
 * audits were stored under.
 */
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Query;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Audit.Api;

[ApiController]
public sealed class AuditGeneralController : ControllerBase
{
    private readonly IQueryAuditsHistory AuditHelper;

    public AuditGeneralController(IQueryAuditsHistory auditHelper)
    {
        AuditHelper = auditHelper;
    }

    [HttpGet]
    [Route("/api/v1.0/audits/generalsettings")]
    public IActionResult GeneralSettingDb() => Ok(AuditHelper.GetForTable("GeneralSetting"));

    [HttpGet]
    [Route("/api/v1.0/audits/securitysettings")]
    public IActionResult SecuritySettingsDb() => Ok(AuditHelper.GetForTable("SecuritySettings"));

    [HttpGet]
    [Route("/api/v1.0/audits/usersettings")]
    public IActionResult UserSettings() => Ok(AuditHelper.GetForTable("User"));

    /// <summary>
    /// The industry40 route returns the history stored under the MqttSettings table name, not a
    /// name matching the route.
    /// </summary>
    [HttpGet]
    [Route("/api/v1.0/audits/industry40")]
    public IActionResult Industry40() => Ok(AuditHelper.GetForTable("MqttSettings"));
    
    [HttpGet]
    [Route("/api/v1.0/audits/ProcedureSecurity")]
    public IActionResult ProcedureSecurity() => Ok(AuditHelper.GetForTable("ProcedureSecurity"));
    
    [HttpGet]
    [Route("/api/v1.0/audits/ProcedureSetting")]
    public IActionResult ProcedureSetting() => Ok(AuditHelper.GetForTable("ProcedureSetting"));
}
