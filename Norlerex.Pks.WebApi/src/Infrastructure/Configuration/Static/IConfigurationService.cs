/*
 * Exposes a single read-only connection string setting.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.Configuration.Static
{
    public interface IConfigurationService
    {
        string ConnectionString { get; }
    }
}
