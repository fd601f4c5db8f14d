/*
 * Declares one parameterless, asynchronous read of the ManualCollection, tagged with the /manuals
 * path and the Get method.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Manuals.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Manuals
{
    [ApiPath("/manuals")]
    public interface IManualsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<ManualCollection> LoadManuals();
    }
}
