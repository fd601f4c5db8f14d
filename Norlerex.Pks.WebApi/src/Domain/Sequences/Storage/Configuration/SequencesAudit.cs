/*
 * Registers which Sequence properties are audited by handing a list of property-selecting
 * expression trees to IAuditCreation when RegisterAudits is called.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Storage.Configuration
{
    public sealed class SequencesAudit : IAuditProfile
    {
        private readonly IAuditCreation AuditConfiguration;

        public SequencesAudit(IAuditCreation auditConfiguration)
        {
            AuditConfiguration = auditConfiguration;
        }

        public void RegisterAudits()
        {
            AuditConfiguration.CreateAudit(GetAuditExpressions());
        }

        /// <summary>
        /// Only SequenceNumber and ProductName are selected, so changes to any other property are
        /// not passed on for auditing.
        /// </summary>
        private static List<Expression<System.Func<Sequence, object>>> GetAuditExpressions()
        {
            var expressionList = new List<Expression<System.Func<Sequence, object>>>();
            expressionList.Add(g => g.SequenceNumber);
            expressionList.Add(g => g.ProductName);
            return expressionList;
        }
    }
}
