/*
 * Contract for a unit that registers its audit configuration in one call.
 */
namespace Norlerex.Smart.WebApi.Domain.Audit.Storage.Create;

public interface IAuditProfile
{
    void RegisterAudits();
}
