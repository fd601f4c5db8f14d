/*
 * Loads custom model mappers and runs each against a shared AutoMapper profile, so they can add
 * their mappings to it.
 */
using System.Runtime.CompilerServices;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;
using Profile = AutoMapper.Profile;

#pragma warning disable 1591

namespace Norlerex.Wpf.Standard.Startup.AutoMapper;

public class CustomModelToModelMapperFinder
{
    private readonly Profile DefaultMapper;

    public CustomModelToModelMapperFinder(Profile defaultMapper)
    {
        DefaultMapper = defaultMapper;
    }


    /// <summary>
    /// Synchronized locks on the instance, so concurrent calls on one finder run one after another.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)] 
    public void CallMap()
    {
        var typeLoader = new ActivatorTypeLoader();
        // The profile is passed to the loader, and Map is then called on each mapper returned.
        var mappers = typeLoader.LoadAndResolve<ICustomModelToModelMapper>(DefaultMapper);
        mappers.ForEach(x => x.Map());
    }
}
