/*
 * Registers the WebhookSetting properties whose changes are audited. RegisterAudits passes
 * IAuditCreation a list of property-selecting expression trees.
 */
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Storage.Configuration
{
    public sealed class WebhookSettingAudit : IAuditProfile
    {
        private readonly IAuditCreation AuditConfiguration;

        public WebhookSettingAudit(IAuditCreation auditConfiguration)
        {
            AuditConfiguration = auditConfiguration;
        }

        public void RegisterAudits()
        {
            AuditConfiguration.CreateAudit(GetAuditExpressions());
        }

        /// <summary>
        /// The list covers IsActive, PayloadUrl, TrustSelfSignedCertificates and SelectionOfEvents.
        /// Each lambda returns object, so value-type properties are boxed inside the expression.
        /// </summary>
        static List<Expression<Func<WebhookSetting, object>>> GetAuditExpressions()
        {
            return new List<Expression<Func<WebhookSetting, object>>>()
            {
                g => g.IsActive,
                g => g.PayloadUrl,
                g => g.TrustSelfSignedCertificates,
                g => g.SelectionOfEvents
            };
        }
    }
}
