/*
 * Contract for reading and writing the full set of configuration entries at once, used by
 * DefaultConfigurationService.
 */
using Norlerex.Core.Base.Crosscutting.Configuration.Persistence.Model;
using System.Collections.Generic;

namespace Norlerex.Core.Base.Crosscutting.Configuration
{
    public interface IConfigurationPersistenceStrategy
    {
        List<ConfigurationEntry> Load();
        void Save(List<ConfigurationEntry> values);
    }
}
