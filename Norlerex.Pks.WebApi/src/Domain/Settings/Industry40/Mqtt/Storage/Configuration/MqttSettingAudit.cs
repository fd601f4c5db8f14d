/*
 * Registers which MqttSetting properties are tracked for auditing. When RegisterAudits is called,
 * it hands IAuditCreation a list of expression trees, each selecting one property. The
 * controller's IApiAuditingService calls compare old and new models of this type.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage;

namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Configuration
{
    public sealed class MqttSettingAudit : IAuditProfile
    {
        private readonly IAuditCreation AuditConfiguration;

        public MqttSettingAudit(IAuditCreation auditConfiguration)
        {
            AuditConfiguration = auditConfiguration;
        }

        public void RegisterAudits()
        {
            AuditConfiguration.CreateAudit(GetAuditExpressions());
        }

        /// <summary>
        /// Username and Password are not in this list, so this profile records no changes to them.
        /// Each lambda returns object, so value-type properties such as BrokerPort are boxed inside
        /// the expression.
        /// </summary>
        static List<Expression<Func<MqttSetting, object>>> GetAuditExpressions()
        {
            return new List<Expression<Func<MqttSetting, object>>>()
            {
                g => g.IsEnabled,
                g => g.BrokerUrl,
                g => g.BrokerPort,
                g => g.CockpitCustomerArea,
                g => g.EnableSsl,
                g => g.AcceptSelfSignedCertificates,
                g => g.ConnectionErrorHandling
            };
        }
    }
}
