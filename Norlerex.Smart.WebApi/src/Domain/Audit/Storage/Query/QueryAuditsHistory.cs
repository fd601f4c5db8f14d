/*
 * Reads all audit rows of one table and turns them into change sets for display. Rows with the
 * same Date form one set, whose action and user come from its first row. Each row becomes one
 * change item with translated values, and the sets are returned newest first.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Audit.Model;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Smart.WebApi.Domain.Audit.Storage.Query
{
    public sealed class QueryAuditsHistory : IQueryAuditsHistory
    {
        private readonly IDataAccess DataAccess;
        private readonly ITranslationService TranslationService;

        public QueryAuditsHistory(IDataAccess dataAccess, ITranslationService translationService)
        {
            DataAccess = dataAccess;
            TranslationService = translationService;
        }

        public List<AuditChangeSet> GetForTable(string tableName)
        {
            // The table name is passed as the @tableName parameter rather than concatenated into
            // the SQL.
            var audits = DataAccess.ToList<AuditTrail>("Select * from AuditTrailDb where [Table] = @tableName", new { tableName });
            // Groups by the exact timestamp, so only rows written with identical Date values count
            // as one change; rows at T1, T1 and T2 yield two sets.
            var auditsGroupedByDayTimeForSameTable = audits.ToLookup(c => c.Date);

            var returnValue = new List<AuditChangeSet>();

            foreach (var auditsForSameTableAndDateTime in auditsGroupedByDayTimeForSameTable)
            {
                var currentReturnChanges = new AuditChangeSet();

                currentReturnChanges.Timestamp = auditsForSameTableAndDateTime.Key;

                var currentReturnAuditChangeItems = auditsForSameTableAndDateTime.ToList();

                if (currentReturnAuditChangeItems.Count == 0)
                {
                    continue;
                }

                currentReturnChanges.Changes = GetChanges(currentReturnAuditChangeItems);
                // The first row stands for the whole group; the action and user of the other rows
                // in it are not compared.
                currentReturnChanges.Action = TranslationService.Translate(currentReturnAuditChangeItems[0].Action);
                currentReturnChanges.UserName = currentReturnAuditChangeItems[0].UserName;

                returnValue.Add(currentReturnChanges);

            }

            // Newest first: if T2 is later than T1, the T2 set comes before the T1 set.
            var bySortOfAuditDateDescending = returnValue.OrderByDescending(c => c.Timestamp);

            return bySortOfAuditDateDescending.ToList();
        }

        private IEnumerable<AuditChangeSetItem> GetChanges(List<AuditTrail> currentReturnChanges)
        {
            var returnValue = new List<AuditChangeSetItem>();

            foreach (var entityChange in currentReturnChanges)
            {
                var change = new AuditChangeSetItem();
                // Old value, new value and column name are each passed through the translation
                // service exactly as stored.
                change.NewValue = TranslationService.Translate(entityChange.NewValue);
                change.OldValue = TranslationService.Translate(entityChange.OldValue);
                change.ParameterDescription = TranslationService.Translate(entityChange.Column);
                returnValue.Add(change);
            }

            return returnValue;
        }
    }
}
