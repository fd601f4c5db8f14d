/*
 * An AutoMapper profile that fills itself with custom mappings while it is being constructed,
 * before AutoMapper reads it.
 */
using Profile = AutoMapper.Profile;


#pragma warning disable CS1591

namespace Norlerex.Wpf.Standard.Startup.AutoMapper;

public class DefaultMapper : Profile
{
    public DefaultMapper()
    {
        AddCustomMappingsInAssemblies();
    }


    private void AddCustomMappingsInAssemblies()
    {
        var mapper = new CustomModelToModelMapperFinder(this);

        mapper.CallMap();
    }
}
