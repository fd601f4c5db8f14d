/*
 * Storage contract for key-value entries: list them all, update one, or look one up by key.
 */
using KeyValueModel = Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage.Model.KeyValue;

namespace Norlerex.Smart.WebApi.Domain.Internal.KeyValue.Storage;

public interface IKeyValueDbService
{
    List<KeyValueModel> GetAll();
    void Update(KeyValueModel value);
    KeyValueModel GetByKey(string key);
}
