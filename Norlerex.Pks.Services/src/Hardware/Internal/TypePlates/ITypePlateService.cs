/*
 * Declares reading and updating one TypePlate asynchronously.
 */
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.TypePlates
{
    public interface ITypePlateService
    {
        Task<TypePlate> Get();
        Task Update(TypePlate typePlate);
    }
}
