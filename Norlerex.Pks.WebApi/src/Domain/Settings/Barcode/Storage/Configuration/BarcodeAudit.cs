/*
 * Registers which BarCodeEntry properties are audited: RegisterAudits hands IAuditCreation the
 * list of property selectors built by GetAuditExpressions.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Norlerex.Pks.Services.Hardware.Audit.Model;
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;

#endregion

namespace Norlerex.Pks.WebApi.Domain.Settings.Barcode.Storage.Configuration
{
    public sealed class BarcodeAudit : IAuditProfile
    {
        private readonly IAuditCreation _auditConfiguration;

        public BarcodeAudit(IAuditCreation auditConfiguration)
        {
            _auditConfiguration = auditConfiguration;
        }

        public void RegisterAudits()
        {
            _auditConfiguration.CreateAudit<BarCodeEntry>(GetAuditExpressions());
        }

        /// <summary>
        /// The selectors are expression trees rather than plain delegates, so the receiver can
        /// inspect which property each one names.
        /// </summary>
        private static List<Expression<Func<BarCodeEntry, object>>> GetAuditExpressions()
        {
            var auditExpressions = new List<Expression<Func<BarCodeEntry, object>>>();
            // Five properties are listed; Recipes is not among them.
            auditExpressions.Add(g => g.BarcodeId);
            auditExpressions.Add(g => g.Priority);
            auditExpressions.Add(g => g.ShouldUseSequenceId);
            auditExpressions.Add(g => g.Description);
            auditExpressions.Add(g => g.BarcodeExample);
            return auditExpressions;
        }
    }
}
