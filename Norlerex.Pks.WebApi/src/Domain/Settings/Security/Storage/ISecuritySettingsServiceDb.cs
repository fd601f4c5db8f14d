/*
 * Declares get and save of a SecuritySettingsDb object, without any key.
 */
namespace Norlerex.Pks.WebApi.Domain.Settings.Security.Storage
{
    public interface ISecuritySettingsServiceDb
    {
        SecuritySettingsDb Get();
        void Save(SecuritySettingsDb model);
    }
}
