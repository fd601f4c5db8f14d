/*
 * Finds every ICustomModelToModelMapper, resolves each against the given AutoMapper profile and
 * calls Map on it. Resolution goes through the injected type loader or, when none was given, a new
 * ActivatorTypeLoader. CallMapWithoutReflection runs an already built list of mappers instead of
 * discovering them.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using AutoMapper;

using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;

namespace Norlerex.Mvc.Core.Startup.AutoMapper
{
    public class CustomModelToModelMapperFinder
    {
        private readonly Profile DefaultMapper;
        private readonly ITypeLoader TypeLoader;

        public CustomModelToModelMapperFinder(Profile defaultMapper)
        {
            DefaultMapper = defaultMapper;
        }

        public CustomModelToModelMapperFinder(Profile defaultMapper, ITypeLoader typeLoader) : this(defaultMapper)
        {
            TypeLoader = typeLoader;
        }

        /// <summary>
        /// Synchronized locks on the instance, so concurrent CallMap calls on the same finder run
        /// one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void CallMap()
        {
            if (TypeLoader is null)
            {
                new ActivatorTypeLoader()
                    .LoadAndResolve<ICustomModelToModelMapper>(DefaultMapper)
                    .ForEach(x => x.Map());
            }
            else
            {
                TypeLoader.LoadAndResolve<ICustomModelToModelMapper>(DefaultMapper)
                    .ForEach(x => x.Map());
            }
        }

        public void CallMapWithoutReflection(IList<ICustomModelToModelMapper> mappers)
        {
            foreach (ICustomModelToModelMapper mapper in mappers)
            {
                mapper.Map();
            }
        }
    }
}
