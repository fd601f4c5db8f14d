/*
 * Abstracts storing and reading string values addressed by a root, a subkey and a key name.
 */
namespace Norlerex.DataExchange.View.Infrastructure.Registry
{
	public interface IRegistryService
	{
		void WriteStringValue(System.String root, System.String subkey, System.String key, System.String value);

		System.String ReadStringValue(System.String root, System.String subkey, System.String key, System.String defaultValue);
	}
}
