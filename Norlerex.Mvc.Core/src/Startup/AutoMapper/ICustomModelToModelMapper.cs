/*
 * Declares one parameterless Map method that takes no input and returns nothing.
 */
namespace Norlerex.Mvc.Core.Startup.AutoMapper
{
    public interface ICustomModelToModelMapper
    {
        void Map();
    }
}
