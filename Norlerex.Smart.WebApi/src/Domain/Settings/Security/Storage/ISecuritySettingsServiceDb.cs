/*
 * Storage contract that reads and saves the security settings record.
 */
namespace Norlerex.Smart.WebApi.Domain.Settings.Security.Storage;

public interface ISecuritySettingsServiceDb
{
    SecuritySettingsDb Get();
    void Save(SecuritySettingsDb model);
}
