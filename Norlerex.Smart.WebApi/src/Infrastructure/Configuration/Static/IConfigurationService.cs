/*
 * Exposes the connection string as a read-only property.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Configuration.Static;

public interface IConfigurationService
{
    string ConnectionString { get; } 
    
}
