/*
 * Declares access to stored key-value entries: list all, update one, or look one up by string key.
 * The model is written with its namespace path because KeyValue alone would resolve to the
 * enclosing KeyValue namespace.
 */
using Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage.Model;
using System.Collections.Generic;

namespace Norlerex.Pks.WebApi.Domain.Internal.KeyValue.Storage
{
    public interface IKeyValueDbService
    {
        List<Services.Hardware.Internal.KeyValueStorage.Model.KeyValue> GetAll();
        void Update(Services.Hardware.Internal.KeyValueStorage.Model.KeyValue value);
        Services.Hardware.Internal.KeyValueStorage.Model.KeyValue GetByKey(string key);
  }
}
