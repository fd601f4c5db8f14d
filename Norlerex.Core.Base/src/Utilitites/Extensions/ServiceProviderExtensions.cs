/*
 * Creates an instance of any type by filling its constructor parameters from an IServiceProvider,
 * even when the type itself is not registered. AsSelf orders the public constructors from most
 * parameters to fewest, and ResolveParameters returns arguments for the first one whose parameters
 * the provider can all supply. Activator.CreateInstance then picks the constructor that matches
 * those arguments. The result is null when the type has no public constructor or no constructor
 * can be fully filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Norlerex.Core.Base.Utilitites.Extensions
{
    public static class ServiceProviderExtensions
    {
        public static TService AsSelf<TService>(this IServiceProvider serviceProvider)
        {
            return (TService)serviceProvider.AsSelf(typeof(TService));
        }

        public static object AsSelf(this IServiceProvider serviceProvider, Type serviceType)
        {
            List<ParameterInfo[]> constructors = serviceType.GetConstructors(BindingFlags.Instance | BindingFlags.Public).Select(o => o.GetParameters()).ToList();
            var parameters = constructors.OrderByDescending(o => o.Length).ToArray();

            // Zero here means there is no public constructor at all. A parameterless constructor
            // yields an empty array, which always resolves.
            if (parameters.Length == 0)
            {
                return null;
            }

            var parameterValues = ResolveParameters(serviceProvider, parameters);

            if (parameterValues == null)
            {
                return null;
            }

            return Activator.CreateInstance(serviceType, parameterValues);
        }

        /// <summary>
        /// Returns an enumeration of resolved constructor parameters from a list of constructors.
        /// All the parameter services/objects must be available from the serviceProvider.
        /// The first constructor which has all required parameters matching the serviceProvider services/objects is the return value.
        /// </summary>
        private static object[] ResolveParameters(IServiceProvider resolver, IEnumerable<ParameterInfo[]> constructors)
        {
            foreach (var constructor in constructors)
            {
                // Becomes true when GetService returns null for a parameter; the loop then stops
                // filling this constructor and tries the next one.
                var allParameterTypesResolved = false;
                var parameterValues = new object[constructor.Length];

                for (var i = 0; i < constructor.Length; i++)
                {
                    var service = resolver.GetService(constructor[i].ParameterType);
                    parameterValues[i] = service;

                    if (service == null)
                    {
                        allParameterTypesResolved = true;
                        break;
                    }
                }

                if (!allParameterTypesResolved)
                {
                    return parameterValues;
                }
            }

            return null;
        }
    }
}
