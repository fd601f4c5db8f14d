/*
 * AutoMapper profile that passes itself to CustomModelToModelMapperFinder during construction, so
 * discovered mappers can register their maps on it.
 */
using AutoMapper;

using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;

namespace Norlerex.Mvc.Core.Startup.AutoMapper
{
    public class DefaultMapper : Profile
    {
        private readonly ITypeLoader TypeLoader;

        public DefaultMapper()
        {
            AddCustomMappingsInAssemblies();
        }

        public DefaultMapper(ITypeLoader typeLoader)
        {
            // Must be set before the call below, because the finder falls back to
            // ActivatorTypeLoader when this is null.
            TypeLoader = typeLoader;

            AddCustomMappingsInAssemblies();
        }

        private void AddCustomMappingsInAssemblies()
        {
            var customMapper = new CustomModelToModelMapperFinder(this, TypeLoader);
            customMapper.CallMap();
        }
    }
}
