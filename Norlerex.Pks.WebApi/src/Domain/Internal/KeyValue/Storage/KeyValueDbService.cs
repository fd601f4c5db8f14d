/*
 * Stores key/value pairs in a KeyValues table through the injected IDataAccess. It can read every
 * row, read one row by key, or write a pair. Update is an upsert built on GetByKey: it looks up
 * the key first and then runs either an INSERT or an UPDATE, so callers need not know whether the
 * key already exists.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage.Model;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.Internal.KeyValue.Storage
{
    public sealed class KeyValueDbService : IKeyValueDbService
    {
        /// <summary>
        /// This is the class's only state, and every query goes through it; whoever injects it owns
        /// its lifetime.
        /// </summary>
        private readonly IDataAccess DataAccess;

        public KeyValueDbService(IDataAccess dataAccess)
        {
            DataAccess = dataAccess;
        }

        public List<Services.Hardware.Internal.KeyValueStorage.Model.KeyValue> GetAll()
        {
            // Returns every row unfiltered, passing null as the parameter object because the
            // statement has no placeholders.
            return DataAccess.ToList<Services.Hardware.Internal.KeyValueStorage.Model.KeyValue>("Select * from KeyValues", null);
        }

        public void Update(Services.Hardware.Internal.KeyValueStorage.Model.KeyValue value)
        {
            // This lookup picks the branch: a key with no row takes the INSERT path, and an
            // existing key has only its VALUE column overwritten.
            var keyValue = GetByKey(value.Key);

            if (keyValue == null)
            {
                DataAccess.Execute("INSERT INTO KeyValues (Key, VALUE) VALUES (@Key, @Value)",
                                   new
                                   {
                                       Key = value.Key,
                                       Value = value.Value
                                   });
            }
            else
            {
                DataAccess.Execute("UPDATE KeyValues SET VALUE = @Value where Key = @Key;",
                                   new
                                   {
                                       Key = value.Key,
                                       Value = value.Value
                                   });
            }
        }

        public Services.Hardware.Internal.KeyValueStorage.Model.KeyValue GetByKey(string key)
        {
            // The anonymous object's property key binds to @key, and Update treats a null result
            // as a key with no row.
            return DataAccess.FirstOrDefault<Services.Hardware.Internal.KeyValueStorage.Model.KeyValue>("Select * from KeyValues where Key = @key", new { key });
        }
    }
}
