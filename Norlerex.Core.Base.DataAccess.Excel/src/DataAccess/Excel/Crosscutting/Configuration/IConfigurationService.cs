namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Configuration
{
    /// <summary>
    ///     Service to provide access to configuration values.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        ///     Adds a key-value pair to the configuration service. If the key already
        ///     exists, it will overwrite the value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void AddOrUpdateValue(string key, string value);

        /// <summary>
        ///     Adds a key-value pair to the configuration service. Key must reflect the nested depth of your configuration.
        ///     If the key already
        ///     exists, it will overwrite the value.
        /// </summary>
        /// <param name="section">Level of the configuration you want to update</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void AddOrUpdateValue(string section, string key, string value);

        /// <summary>
        ///     Determines whether the specified key exists.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        ///   <c>true</c> if the specified key exists; otherwise, <c>false</c>.
        /// </returns>
        bool HasKey(string key);

        /// <summary>
        ///     Gets the value. Returns the provided default value if no value is found.
        ///     The valid types are determined by the implementation of the service.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultValueIfNotPresent">The default value if not present.</param>
        string GetValue(string key, string defaultValueIfNotPresent);

        /// <summary>
        ///     Removes the value. If no value was present, no change is made.
        /// </summary>
        /// <param name="key">The key.</param>
        void RemoveValue(string key);

        /// <summary>
        ///     Saves this instance.
        /// </summary>
        void Save();
    }
}
