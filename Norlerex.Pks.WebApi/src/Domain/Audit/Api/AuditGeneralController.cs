/*
 * Exposes read-only HTTP GET endpoints, each returning the audit history of one settings area.
 * Every action calls the injected IQueryAuditsHistory.GetForTable with a fixed table name. It
 * wraps the returned AuditChangeSet list in a 200 OK response. No action takes parameters, filters
 * or pages the result, so the response carries whatever the query returns for that name. The
 * controller keeps no state besides the injected query service.
 */
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Query;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Audit.Api
{
    [ApiController]
    public sealed class AuditGeneralController : ControllerBase
    {
        /// <summary>
        /// Query service supplied through the constructor; each action makes exactly one call on it
        /// per request.
        /// </summary>
        private readonly IQueryAuditsHistory AuditHelper;

        public AuditGeneralController(IQueryAuditsHistory auditHelper)
        {
            AuditHelper = auditHelper;
        }

        [HttpGet]
        [Route("/api/v1.0/audits/generalsettings")]
        public IActionResult GeneralSettingDb()
        {
            // The literal is the only input to the query. AuditingService fills the Table column
            // from the audited type's name after RemoveDbSuffix, so a literal here only lines up
            // with those rows if it equals that result.
            var result = AuditHelper.GetForTable("GeneralSetting");
            return Ok(result);
        }

        [HttpGet]
        [Route("/api/v1.0/audits/sequencesettings")]
        public IActionResult SequenceSettingDb()
        {
            var result = AuditHelper.GetForTable("SequenceSetting");
            return Ok(result);
        }

        [HttpGet]
        [Route("/api/v1.0/audits/securitysettings")]
        public IActionResult SecuritySettingsDb()
        {
            var result = AuditHelper.GetForTable("SecuritySettings");
            return Ok(result);
        }


        [HttpGet]
        [Route("/api/v1.0/audits/datetimesettings")]
        public IActionResult DateTimeSettings()
        {
            var result = AuditHelper.GetForTable("DateTimeSetting");
            return Ok(result);
        }

        [HttpGet]
        [Route("/api/v1.0/audits/usersettings")]
        public IActionResult UserSettings()
        {
            // The route says usersettings but the key passed is "User", and the network route
            // passes "NetworkSettingStatic"; route paths and table keys are not derived from each
            // other.
            var result = AuditHelper.GetForTable("User");
            return Ok(result);
        }

        [HttpGet]
        [Route("/api/v1.0/audits/networksettings")]
        public IActionResult Network()
        {
            var result = AuditHelper.GetForTable("NetworkSettingStatic");
            return Ok(result);
        }

        [HttpGet]
        [Route("/api/v1.0/audits/sequences")]
        public IActionResult Sequences()
        {
            var result = AuditHelper.GetForTable("Sequence");
            return Ok(result);
        }

        [HttpGet]
        [Route("/api/v1.0/audits/astSetting")]
        public IActionResult AstSetting()
        {
            var result = AuditHelper.GetForTable("AstSetting");
            return Ok(result);
        }

        [HttpGet]
        [Route("/api/v1.0/audits/barcode")]
        public IActionResult Barcode()
        {
            var result = AuditHelper.GetForTable("BarCodeEntry");
            return Ok(result);
        }

        [HttpGet]
        [Route("/api/v1.0/audits/industry40/mqttsettings")]
        public IActionResult MqttSetting()
        {
            var result = AuditHelper.GetForTable("MqttSetting");
            return Ok(result);
        }

        [HttpGet]
        [Route("/api/v1.0/audits/industry40/webhooksettings")]
        public IActionResult WebhookSetting()
        {
            var result = AuditHelper.GetForTable("WebhookSetting");
            return Ok(result);
        }
    }
}
