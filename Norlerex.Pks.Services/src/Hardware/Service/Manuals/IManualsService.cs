/*
 * Declares loading a ManualCollection asynchronously, with no parameters.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Service.Manuals.Model;

namespace Norlerex.Pks.Services.Hardware.Service.Manuals
{
    public interface IManualsService
    {
        Task<ManualCollection> LoadManuals();
    }
}
