/*
 * Discovers IServiceRegistration types with a CachedTypeLoader, optionally limited by an assembly
 * filter, and creates each one through its public parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader.Helper;

namespace Norlerex.Mvc.Core.Startup.ServiceRegistration
{
    public class ServiceRegistrationProvider
    {
        public IList<IServiceRegistration> LoadRegistrations()
        {
            return LoadRegistrations(string.Empty);
        }

        public IList<IServiceRegistration> LoadRegistrations(string assemblyFilter)
        {
            var typeLoader = new CachedTypeLoader();
            // A null or empty filter leaves the loader's default filter in place; the
            // parameterless overload passes an empty filter.
            if (!string.IsNullOrEmpty(assemblyFilter))
            {
                typeLoader.AssemblyFilter = assemblyFilter;
            }

            List<Type> implementations = typeLoader.Load<IServiceRegistration>();
            return implementations.Select(c => (IServiceRegistration)Activator.CreateInstance(c)).ToList();
        }
    }
}
