/*
 * Entry points AuditingService implements: edits compare two objects of one type, while creates
 * and deletes record a single object's property values.
 */
namespace Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping
{
    public interface IApiAuditingService
    {
        void AuditChanges<TDatabase>(TDatabase existingDatabaseObject, TDatabase dirtyViewModel);
        void AuditCreate<TViewModel>(TViewModel dirtyViewModel);
        void AuditDelete<TDatabase>(TDatabase dirtyObject);
    }
}
