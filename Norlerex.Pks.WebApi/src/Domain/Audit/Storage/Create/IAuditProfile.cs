/*
 * Declares a single parameterless RegisterAudits call for types that set up audit registrations.
 */
namespace Norlerex.Pks.WebApi.Domain.Audit.Storage.Create
{
    public interface IAuditProfile
    {
        void RegisterAudits();
    }
}
