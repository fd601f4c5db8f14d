/*
 * Declares the read side of auditing: GetForTable returns the AuditChangeSet list for a table
 * name, as AuditGeneralController uses it.
 */
using Norlerex.Pks.Services.Hardware.Audit.Model;
using System.Collections.Generic;

namespace Norlerex.Pks.WebApi.Domain.Audit.Storage.Query
{
    public interface IQueryAuditsHistory
    {
        List<AuditChangeSet> GetForTable(string tableName);
    }
}
