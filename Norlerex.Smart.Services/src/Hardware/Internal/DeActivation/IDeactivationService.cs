/*
 * Contract that deactivates a module by id and returns its ReleaseKeyFile.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Internal.DeActivation.Model;

namespace Norlerex.Smart.Services.Hardware.Internal.DeActivation;

public interface IDeactivationService
{
    Task<ReleaseKeyFile> Deactivate(string moduleId);
}
