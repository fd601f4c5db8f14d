/*
 * Contract for recording an audit trail when a stored object is edited, created or deleted.
 */
namespace Norlerex.Smart.WebApi.Domain.Audit.Storage.Create.Mapping;

public interface IApiAuditingService
{
    void AuditChanges<TDatabase>(TDatabase existingDatabaseObject, TDatabase dirtyViewModel);
    void AuditCreate<TViewModel>(TViewModel dirtyViewModel);
    void AuditDelete<TDatabase>(TDatabase dirtyObject);
}
