/*
 * Declares a string lookup by key, and a create-or-update that takes a KeyValue and returns
 * nothing.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage.Model;

namespace Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage
{
    public interface IKeyValueStorageService
    {
        Task<string> GetValueFromKey(string key);
        Task CreateOrUpdateKey(KeyValue info);
    }
}
