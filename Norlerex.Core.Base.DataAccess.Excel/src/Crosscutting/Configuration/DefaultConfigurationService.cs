/*
 * Keeps configuration entries in a concurrent in-memory dictionary that is filled from an
 * IConfigurationPersistenceStrategy once, in the constructor. Reads, additions and removals touch
 * only that dictionary. The strategy sees changes only when Save hands it the current values, so
 * unsaved edits are lost with the instance.
 */
using Norlerex.Core.Base.Crosscutting.Configuration.Persistence.Model;
using Norlerex.Core.Base.Utilitites.Extensions;
using System.Collections.Concurrent;
using System.Linq;

namespace Norlerex.Core.Base.Crosscutting.Configuration
{
    public class DefaultConfigurationService : IConfigurationService
    {
        private readonly IConfigurationPersistenceStrategy ConfigurationPersistence;
        private readonly ConcurrentDictionary<string, ConfigurationEntry> Entries = new ConcurrentDictionary<string, ConfigurationEntry>();
        /// <summary>
        /// Serialises Save calls so two threads never pass the strategy overlapping writes; no
        /// other member takes this lock.
        /// </summary>
        private readonly object SyncRoot = new object();
        /// <summary>
        /// Section given to entries added through the overload without a section.
        /// </summary>
        private readonly string EmptyGroup = string.Empty;
     
        public DefaultConfigurationService(IConfigurationPersistenceStrategy configurationPersistence)
        {
            ConfigurationPersistence = configurationPersistence;
            // Loading here makes persisted values readable as soon as construction ends; a
            // strategy that throws makes the constructor throw.
            ReLoad();
        }

        public void AddOrUpdateValue(string key, string value)
        {
            var entry = new ConfigurationEntry(EmptyGroup, key, value);
            Entries.AddOrUpdate(entry.Key, entry);
        }


        public void AddOrUpdateValue(string section, string key, string value)
        {
            var entry = new ConfigurationEntry(section, key, value);
            Entries.AddOrUpdate(entry.Key, entry);
        }

        public bool HasKey(string key)
        {
            return Entries.ContainsKey(key);
        }

        public string GetValue(string key, string defaultValueIfNotPresent)
        {
            if (!HasKey(key))
            {
                // For example, GetValue("x", "1") returns "1" until an entry for "x" has been
                // added.
                return defaultValueIfNotPresent;
            }
            return Entries[key].Value;
        }

        public void RemoveValue(string key)
        {
            // Removing a key that is not present does nothing; the removed entry is discarded.
            Entries.TryRemove(key, out ConfigurationEntry value);
        }

        public void Save()
        {
            lock (SyncRoot)
            {
                // ToList copies the values, so the strategy receives a list that later dictionary
                // changes do not alter.
                ConfigurationPersistence.Save(Entries.Values.ToList());
            }
        }

        /// <summary>
        /// Adds the loaded entries to whatever the dictionary already holds and clears nothing
        /// first. Every entry passes through the sectioned overload so its section is kept.
        /// </summary>
        private void ReLoad()
        {
            var entries = ConfigurationPersistence.Load();
            foreach (var entry in entries)
            {
                AddOrUpdateValue(entry.Section,entry.Key, entry.Value);
            }
        }


    }
}
