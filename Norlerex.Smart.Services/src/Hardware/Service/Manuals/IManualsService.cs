/*
 * Contract with one call that loads all manuals as a ManualCollection.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Service.Manuals.Model;

namespace Norlerex.Smart.Services.Hardware.Service.Manuals;

public interface IManualsService
{
    Task<ManualCollection> LoadManuals();
}
