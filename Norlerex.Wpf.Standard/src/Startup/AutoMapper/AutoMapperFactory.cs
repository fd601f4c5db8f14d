/*
 * Builds an AutoMapper mapper from DefaultMapper, which gathers the custom mappings when it is
 * constructed.
 */
using AutoMapper;

#pragma warning disable 1591

namespace Norlerex.Wpf.Standard.Startup.AutoMapper;

public static class AutoMapperFactory
{
    public static Mapper Create()
    {
        var config = new MapperConfiguration(x => { x.AddProfile<DefaultMapper>(); });
        return new Mapper(config);
    }
}
