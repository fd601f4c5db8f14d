using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Configuration.Persistence.Model;
using System.Collections.Generic;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Configuration
{
    /// <summary>
    ///     Defines a persistence strategy for for configuration files.
    /// </summary>
    public interface IConfigurationPersistenceStrategy
    {
        /// <summary>
        ///     Loads the configuration values.
        /// </summary>
        /// <returns>List of key value pairs of strings.</returns>
        List<ConfigurationEntry> Load();

        /// <summary>
        ///     Saves the specified values to the persistence medium.
        /// </summary>
        /// <param name="values">The values.</param>
        void Save(List<ConfigurationEntry> values);
    }
}
