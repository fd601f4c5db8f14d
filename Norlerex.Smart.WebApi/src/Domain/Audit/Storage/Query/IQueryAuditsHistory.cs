using Norlerex.Smart.Services.Hardware.Audit.Model;

namespace Norlerex.Smart.WebApi.Domain.Audit.Storage.Query;

/// <summary>
/// Reads stored audit rows back, grouped into change sets.
/// </summary>
public interface IQueryAuditsHistory
{
    /// <summary>
    /// Gets the audit change sets for a table.
    /// </summary>
    /// <param name="tableName">Name of the table.</param>
    List<AuditChangeSet> GetForTable(string tableName);
    
}
