/*
 * Contract for key/value configuration access, with optional sections. Changes are kept until Save
 * asks the implementation to persist them.
 */
namespace Norlerex.Core.Base.Crosscutting.Configuration
{
    public interface IConfigurationService
    {
        void AddOrUpdateValue(string key, string value);

        void AddOrUpdateValue(string section,string key, string value);

        bool HasKey(string key);

        string GetValue(string key, string defaultValueIfNotPresent);

        void RemoveValue(string key);

        void Save();

       
    }
}
