/*
 * Contract to read a stored string by its key and to create or update one entry.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage.Model;

namespace Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage;

public interface IKeyValueStorageService
{
    Task<string> GetValueFromKey(string key);
    Task CreateOrUpdateKey(KeyValue info);
}
