namespace Norlerex.DCON.Server.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Static object containing functions to help load dynamic plugin libraries.
    /// </summary>
    [Serializable]
    internal static class PluginLoader
    {
        /// <summary>
        /// Handler function event to be called when we find an class inheriting from IADSDevice.
        /// It passes the meta data information to the caller.
        /// </summary>
        /// <param name="plugin">meta data of found plugin.</param>
        public delegate void PluginFoundHandler(PluginInfo plugin);

        /// <summary>
        /// Subscribed only while TemporaryLoadDllFrom runs. A direct FindPluginType call notifies
        /// only other subscribers.
        /// </summary>
        public static event PluginFoundHandler PluginFound;

        /// <summary>
        /// Static and never cleared, so each LoadPlugins call appends again and may add duplicates.
        /// Callers receive this same instance.
        /// </summary>
        private static readonly ICollection<PluginInfo> PluginTypes = new List<PluginInfo>();

        /// <summary>
        /// Tries to load all plugin libraries from specified path.
        /// </summary>
        /// <param name="path">the path to search for plugin libraries.</param>
        /// <returns>A list of all found plugin libraries.</returns>
        public static ICollection<PluginInfo> LoadPlugins(string path)
        {
            // Returns null when the folder is missing or on an exception, and otherwise the shared
            // list.
            try
            {
                var loadPath = PreparePath(path);
                if (!Directory.Exists(loadPath))
                {
                    return null;
                }

                TemporaryLoadDllFrom(loadPath);

                return PluginTypes;
            }
            catch (Exception ex)
            {
                Logger.LogError("[PluginLoader.LoadPlugins(path)]" + ex);
            }

            return null;
        }

        private static string PreparePath(string path)
        {
            if (path.StartsWith("file:\\"))
            {
                path = path.Remove(0, "file:\\".Length);
            }

            if (path.StartsWith("file://"))
            {
                path = path.Remove(0, "file://".Length);
            }

            return path;
        }

        /// <summary>
        /// Temporary function to load plugins from given path. Could be a selector function.
        /// </summary>
        /// <param name="dllPath">path to plugins.</param>
        private static void TemporaryLoadDllFrom(string dllPath)
        {
            // Only top-level files whose names end in _Plugin.dll are loaded.
            var files = Directory.GetFiles(dllPath, "*_Plugin.dll");
            var assemblies = new List<Assembly>(files.Length);

            foreach (var file in files)
            {
                Logger.LogDebug("LoadPlugins() " + file);

                // A file that fails to load is logged and skipped, and the rest are still loaded.
                try
                {
                    var assembly = Assembly.LoadFrom(file);
                    assemblies.Add(assembly);
                }
                catch (Exception exc)
                {
                    Logger.LogError("LoadPlugins() The file '" + Path.GetFileName(file) + "' could not be loaded. Error:" + exc);
                    if (exc.InnerException != null)
                    {
                        Logger.LogError("LoadPlugins() Inner Exception:  " + exc.InnerException);
                    }
                }
            }

            // Every file is loaded before any assembly is scanned.
            PluginFound += EventFunction;
            foreach (var assembly in assemblies)
            {
                FindPluginType(assembly);
            }

            PluginFound -= EventFunction;
        }

        private static void EventFunction(PluginInfo plugin)
        {
            PluginTypes.Add(plugin);
        }

        /// <summary>
        /// This function searches an assembly for exported classes that inherit from an ADSDevice parent class.
        /// </summary>
        /// <param name="assembly">Assembly that should be examined.</param>
        public static void FindPluginType(Assembly assembly)
        {
            var types = GetExportedTypesOfAssembly(assembly);

            if (types == null)
            {
                return;
            }

            var names = new List<string>();
            var atLeastOnePluginFoundInAssembly = false;

            // Search each exported type for a type that inherits from ADSDevice
            foreach (var typ in types.Where(x => !x.IsAbstract && x.GetInterface("IADSDevice") != null))
            {
                atLeastOnePluginFoundInAssembly = true;

                // The name of the plugin type is used to map plugin types to the ADS PDOs
                var pluginInfo = new PluginInfo(typ, assembly.GetName().Version, typ.Module.Name);

                // Get the name of the plugin, mirror to null works in contrast to internal this mechanism/construct is used for inaccessable plugin names
                try
                {
                    // Finds only a non-public parameterless instance constructor, so a public one
                    // is not used. The instance exists only to read Name.
                    var cnst = typ.GetConstructor(
                        BindingFlags.Instance | BindingFlags.NonPublic,
                        null,
                        System.Type.EmptyTypes,
                        null);

                    if (cnst != null)
                    {
                        ADSDevice plugin = (ADSDevice)cnst.Invoke(null);
                        if (plugin != null)
                        {
                            pluginInfo.Name = plugin.Name;
                            plugin = null;
                        }
                    }
                    else
                    {
                        // Without that constructor, the type name stands in as the plugin name.
                        Logger.LogWarning($"[PluginLoader] {pluginInfo.Typ}: Protected Constructor not defined" +
                                          " in derived class! Plugin name could not be set up correctly.");

                        // workaround..
                        pluginInfo.Name = typ.Name;
                    }
                }
                catch (Exception exc)
                {
                    Logger.LogError("[PluginLoader] " + pluginInfo.Typ + " ERROR: " + exc);
                    pluginInfo.Name = typ.Name;
                }

                PluginFound?.Invoke(pluginInfo);
                names.Add(pluginInfo.Name);
            }

            // cancel if assembly has no valid plugin type...
            if (!atLeastOnePluginFoundInAssembly)
            {
                return;
            }

            // The guard above ensures at least one name, so trimming the trailing ", " never goes
            // negative.
            var strBuilder = new StringBuilder();
            foreach (var name in names)
            {
                strBuilder.AppendFormat(name + ", ");
            }

            var nameString = strBuilder.ToString();
            nameString = nameString.Substring(0, nameString.Length - 2);

            Logger.LogInformation("Loaded plugin from " + assembly.ManifestModule.Name + ": (" + nameString + ")");
        }

        /// <summary>
        /// Returns null when the exported types cannot be read, and only the first loader exception
        /// is logged.
        /// </summary>
        private static Type[] GetExportedTypesOfAssembly(Assembly assembly)
        {
            // Check just for exported types
            try
            {
                return assembly.GetExportedTypes();
            }
            catch (ReflectionTypeLoadException exLazyLoadError)
            {
                if (exLazyLoadError.LoaderExceptions.Length != 0)
                {
                    Logger.LogError($"Failed to load plugin from {assembly.ManifestModule.Name}. Error:{exLazyLoadError.LoaderExceptions[0].Message}");
                }
                else
                {
                    Logger.LogError($"Failed to load plugin from {assembly.ManifestModule.Name}. Error:{exLazyLoadError}");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError($"Failed to load plugin from {assembly.ManifestModule.Name}. Error:{ex}");
            }

            return null;
        }
    }
}
