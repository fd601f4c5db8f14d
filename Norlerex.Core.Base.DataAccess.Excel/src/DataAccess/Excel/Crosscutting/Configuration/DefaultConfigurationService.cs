/*
 * Keeps configuration values in memory, loaded once from a persistence strategy at construction
 * and written back only when Save is called. Entries are stored by their Key alone, so the section
 * is kept with each entry but two sections sharing a key end up as one entry. Reads, adds and
 * removes go through a concurrent dictionary, while Save takes a lock and hands the strategy a
 * snapshot list of all entries.
 */
using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Configuration.Persistence.Model;
using Norlerex.Core.Base.Utilitites.Extensions;
using System.Collections.Concurrent;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Configuration
{
    public class DefaultConfigurationService : IConfigurationService
    {
        private readonly IConfigurationPersistenceStrategy ConfigurationPersistence;
        /// <summary>
        /// Section given to entries added without one.
        /// </summary>
        private readonly string EmptyGroup = string.Empty;
        /// <summary>
        /// Uses the default string comparer, so key lookups are case-sensitive.
        /// </summary>
        private readonly ConcurrentDictionary<string, ConfigurationEntry> Entries = new ConcurrentDictionary<string, ConfigurationEntry>();
        private readonly object SyncRoot = new object();

        public DefaultConfigurationService(IConfigurationPersistenceStrategy configurationPersistence)
        {
            ConfigurationPersistence = configurationPersistence;
            ReLoad();
        }

        public void AddOrUpdateValue(string key, string value)
        {
            var newValue = new ConfigurationEntry(EmptyGroup, key, value);
            Entries.AddOrUpdate(newValue.Key, newValue);
        }

        public void AddOrUpdateValue(string section, string key, string value)
        {
            var newValue = new ConfigurationEntry(section, key, value);
            Entries.AddOrUpdate(newValue.Key, newValue);
        }

        public bool HasKey(string key)
        {
            return Entries.ContainsKey(key);
        }

        /// <summary>
        /// Returns the supplied default when the key is absent, which lets callers tell nothing
        /// apart from a stored value.
        /// </summary>
        public string GetValue(string key, string defaultValueIfNotPresent)
        {
            if (!HasKey(key))
            {
                return defaultValueIfNotPresent;
            }

            return Entries[key].Value;
        }

        public void RemoveValue(string key)
        {
            Entries.TryRemove(key, out _);
        }

        public void Save()
        {
            lock (SyncRoot)
            {
                // ToList copies the current values so the strategy gets a fixed list; the lock
                // keeps two Save calls from writing at once, though adds and removes are not held
                // off.
                ConfigurationPersistence.Save(Entries.Values.ToList());
            }
        }

        private void ReLoad()
        {
            var configFile = ConfigurationPersistence.Load();

            foreach (var entry in configFile)
            {
                // Loaded entries go through the same add path, so if the source holds the same key
                // twice the later entry is kept.
                AddOrUpdateValue(entry.Section, entry.Key, entry.Value);
            }
        }
    }
}
