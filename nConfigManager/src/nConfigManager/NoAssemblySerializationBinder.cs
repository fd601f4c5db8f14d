/*
 * Maps types to and from Json.NET type names, resolving names against a shared cache of loaded
 * assemblies.
 */
using Newtonsoft.Json.Serialization;
using System;
using System.Linq;
using System.Reflection;

namespace nConfigManager
{
    public class NoAssemblySerializationBinder: ISerializationBinder {
        /// <summary>
        /// Filled lazily on the first lookup and shared by all binder instances.
        /// </summary>
        public static Assembly[] assemblies;

        public void BindToName(Type serializedType, out string assemblyName, out string typeName) {
            assemblyName = serializedType.Assembly.FullName;
            typeName = serializedType.AssemblyQualifiedName;
        }

        public Type BindToType(string assemblyName, string typeName) {
            if (assemblies == null) {
                assemblies = AppDomain.CurrentDomain.GetAssemblies();
            }

            if (assemblyName != null) {
                // A missing assembly may have loaded after caching, so the cache is reloaded; the
                // name only triggers this and does not narrow the search.
                if (assemblies.Where(x => x.FullName == assemblyName).Count() == 0)
                    assemblies = AppDomain.CurrentDomain.GetAssemblies();
            }

            // Each cached assembly is asked for the type; the first match wins, and null is
            // returned if none has it.
            var assembliesWithType = assemblies.Where(x => x.GetType(typeName) != null);
            if (assembliesWithType.Count() <= 0)
                return null;
            return assembliesWithType.First().GetType(typeName);
        }
    }
}
