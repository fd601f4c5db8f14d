/*
 * Discovers device plugins by reflection and reports each one through the static PluginFound
 * event. FindPluginType checks one assembly's exported types for the IADSDevice interface and
 * names each match from a throwaway instance. It then raises the event once per plugin, so callers
 * subscribe around the call to collect results. LoadPlugins does the same for every *_Plugin.dll
 * in a folder, attaching its own handler that appends to the shared PluginTypes list it returns.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Norlerex.DCON.Server.Infrastructure
{
    [Serializable]
    static class PluginLoader
    {
        /// <summary>
        /// This list is shared by all LoadPlugins calls and is not cleared in this class. A second
        /// call therefore appends the same plugins again and returns the same collection instance.
        /// </summary>
        private static readonly ICollection<PluginInfo> PluginTypes = new List<PluginInfo>();

        public delegate void PluginFoundHandler(PluginInfo plugin);

        public static event PluginFoundHandler PluginFound;

        /// <summary>
        /// Returns null when the prepared path is not an existing directory or when anything
        /// throws, including a null path reaching PreparePath.
        /// </summary>
        public static ICollection<PluginInfo> LoadPlugins(String path)
        {
            try
            {
                String preparedPath = PreparePath(path);

                if (!Directory.Exists(preparedPath))
                {
                    return null;
                }

                TemporaryLoadDllFrom(preparedPath);

                return PluginTypes;
            }
            catch (Exception e)
            {
                Logger.LogError("[PluginLoader.LoadPlugins(path)]" + e);
                return null;
            }
        }

        private static String PreparePath(String path)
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

        private static void TemporaryLoadDllFrom(String dllPath)
        {
            String[] files = Directory.GetFiles(dllPath, "*_Plugin.dll");

            var dllAssemblies = new List<Assembly>(files.Length);

            // Only the top folder is searched. Every file is loaded before any scan starts, so a
            // file that fails to load is logged and skipped without stopping the others.
            foreach (String file in files)
            {
                Logger.LogDebug("LoadPlugins() " + file);

                try
                {
                    Assembly assm = Assembly.LoadFrom(file);
                    dllAssemblies.Add(assm);
                }
                catch (Exception e)
                {
                    Logger.LogError("LoadPlugins() The file '" + Path.GetFileName(file) + "' could not be loaded. Error:" + e);

                    if (e.InnerException != null)
                    {
                        Logger.LogError("LoadPlugins() Inner Exception:  " + e.InnerException);
                    }
                }
            }

            // EventFunction is attached only for these scans, so FindPluginType calls made from
            // elsewhere do not add to PluginTypes.
            PluginFound += EventFunction;

            foreach (Assembly item in dllAssemblies)
            {
                FindPluginType(item);
            }

            PluginFound -= EventFunction;
        }

        private static void EventFunction(PluginInfo plugin)
        {
            PluginTypes.Add(plugin);
        }

        /// <summary>
        /// Function for extranal access to load plugin from
        /// ADS_Interface or other Plugins
        /// </summary>
        public static void FindPluginType(Assembly assembly)
        {
            Type[] types = GetExportedTypesOfAssembly(assembly);
            if (types == null) { return; }

            var pluginNames = new List<String>();
            Boolean anyPlugin = false;

            foreach (Type plugName in types.Where(x => x.GetInterface("IADSDevice") != null))
            {
                anyPlugin = true;
                var pluginInfo = new PluginInfo(plugName, assembly.GetName().Version, plugName.Module.Name);
                try
                {
                    // Only a non-public parameterless instance constructor is found, such as the
                    // protected ones AST10 and AST40 declare. A type with only a public
                    // parameterless constructor falls into the warning branch instead.
                    ConstructorInfo constructorInfoObj = plugName.GetConstructor(
                        BindingFlags.Instance | BindingFlags.NonPublic,
                        null, Type.EmptyTypes, null);

                    if (constructorInfoObj != null)
                    {
                        // The instance exists only to read Name; for AST40 that gives "AST40". A
                        // constructor that throws arrives in the catch as a
                        // TargetInvocationException, and the type name is used instead.
                        ADSDevice plugInstance = ((ADSDevice)constructorInfoObj.Invoke(null));
                        if (plugInstance != null)
                        {
                            pluginInfo.Name = plugInstance.Name;
                            plugInstance = null;
                        }
                    }
                    else
                    {
                        Logger.LogWarning(string.Format("[PluginLoader] {0}: Protected Constructor not defined", pluginInfo.Typ)
                            + " in derived class! Plugin name could not be set up correctly.");
                        pluginInfo.Name = plugName.Name;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("[PluginLoader] " + pluginInfo.Typ + " ERROR: " + e);
                    pluginInfo.Name = plugName.Name;
                }

                if (PluginFound != null) { PluginFound(pluginInfo); }
                pluginNames.Add(pluginInfo.Name);
            }

            // When nothing matched, returning here also keeps the trim below from running on an
            // empty string.
            if (!anyPlugin) { return; }

            var log = new System.Text.StringBuilder();

            foreach (String name in pluginNames)
            {
                log.AppendFormat(name + ", ");
            }

            String pluginnames = log.ToString();
            // Drops the final ", ", so "AST10, AST11, " becomes "AST10, AST11".
            pluginnames = pluginnames.Substring(0, pluginnames.Length - 2);

            Logger.LogInformation("Loaded plugin from " + assembly.ManifestModule.Name + ": (" + pluginnames + ")");
        }

        /// <summary>
        /// Returns null after logging, and FindPluginType then treats the assembly as having no
        /// plugins. For a ReflectionTypeLoadException, only the first loader error's message is
        /// logged.
        /// </summary>
        private static Type[] GetExportedTypesOfAssembly(Assembly assembly)
        {
            try
            {
                return assembly.GetExportedTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                if (e.LoaderExceptions.Length != 0)
                {
                    Logger.LogError("Failed to load plugin from " + assembly.ManifestModule.Name + ". Error:" + e.LoaderExceptions[0].Message);
                }
                else
                {
                    Logger.LogError(string.Format("Failed to load plugin from {0}. Error:{1}", assembly.ManifestModule.Name, e));
                }
                return null;
            }
            catch (Exception e)
            {
                Logger.LogError(string.Format("Failed to load plugin from {0}. Error:{1}", assembly.ManifestModule.Name, e));
                return null;
            }
        }
    }
}
