/*
 * Wraps one typed entry of a named configuration store, addressed by a configuration name and a
 * data name. Reading Instance fetches the stored object from the matching MultiConfigManager and,
 * when it is absent or not exactly of type T, stores the default first and returns what the store
 * then holds.
 */
using System;

namespace nConfigManager {
    public class MultiConfigData<T> where T : class, new() {
        private string confName;
        private string datName;
        private T _Default = new T();

        public MultiConfigData(string configName, string dataName, T Default = null) {
            this.datName = dataName;
            this.confName = configName;

            if (Default != null)
                _Default = Default;

            // Reading Instance here stores the default at once if the entry is missing or
            // mistyped.
            _ = Instance;
        }

        public T Instance {
            get {
                if (!string.IsNullOrEmpty(confName) && !string.IsNullOrEmpty(datName)) {
                    dynamic d = MultiConfigManager.getInstance(confName).getConfig(datName);
                    // The check is on the exact type, so a value of a derived type or any other
                    // type is replaced by the default.
                    if (d == null || d.GetType() != typeof(T)) {
                        MultiConfigManager.getInstance(confName).setConfig(datName, _Default);
                    }
                    return (dynamic)MultiConfigManager.getInstance(confName).getConfig(datName);
                }
                // An empty name yields null here, while the setter throws instead.
                return null;
            }
            set {
                if (!string.IsNullOrEmpty(confName) && !string.IsNullOrEmpty(datName))
                    MultiConfigManager.getInstance(confName).setConfig(datName, value);
                else
                    throw new Exception("missing parameter");
            }
        }
    }
}
