/*
 * Declares deactivation by module id, which hands back a ReleaseKeyFile to the caller.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Internal.DeActivation.Model;

namespace Norlerex.Pks.Services.Hardware.Internal.DeActivation
{
    public interface IDeactivationService
    {
        Task<ReleaseKeyFile> Deactivate(string moduleId);

    }
}
