namespace Norlerex.Wpf.Standard.Startup.AutoMapper;

/// <summary>
/// Found by CustomModelToModelMapperFinder in the loaded assemblies; Map adds its maps to the profile.
/// </summary>
public interface ICustomModelToModelMapper
{
    void Map();
}
