/*
 * Finds the concrete types that implement IProgramStep and have a base type in the assembly
 * holding ScrewdrivingSequencesService, and creates one instance of each. The list is kept in a
 * static field shared by every provider instance. After the first full load, later calls return
 * that list without scanning the assembly again.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.Core.Base.Utilitites.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence
{
    public sealed class AvailableModulesProvider : IAvailableModulesProvider
    {
        public async Task<IEnumerable<IProgramStep>> LoadAvailableModulesFromAssembly()
        {
            if (AvailableModules !=null )
            {
                // Returns the same cached instances each time, so steps handed out earlier are the
                // same objects as those returned now.
                return await Task.FromResult(AvailableModules.AsEnumerable());
            }

            // The query is lazy: types are only examined when the foreach loop below enumerates
            // it.
            var availableModules = Assembly.GetAssembly(typeof(ScrewdrivingSequencesService))
                    .GetTypes()
                    .Select(x => new
                    {
                        x,
                        x.BaseType,
                    })
                    .Where(x =>
                        x.x.IsConcreteType()
                        && x.BaseType != null
                        && typeof(IProgramStep).IsAssignableFrom(x.x))
                    .Select(x => x.x);

            // The cache is assigned only after it is filled, so a constructor that throws part way
            // leaves the cache unset.
            var modules = new List<IProgramStep>();

            foreach (var module in availableModules)
            {
                // Activator.CreateInstance needs a public parameterless constructor and throws if
                // the type has none.
                modules.Add((IProgramStep)Activator.CreateInstance(module));
            }
            AvailableModules = modules;
            return await Task.FromResult(modules.AsEnumerable());
        }

        private static List<IProgramStep> AvailableModules;
    }
}
