/*
 * Declares posting a release key file for a module id, and fetching an activation request for one
 * module.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Internal.Activation.Model;
using Norlerex.Pks.Services.Hardware.Internal.DeActivation.Model;

namespace Norlerex.Pks.Services.Hardware.Internal.Activation
{
    public interface IActivationService
    {
        Task PostAsync(ReleaseKeyFile releaseKeyFile, string moduleId);
        Task<ActivationRequest> GetRequestKey(string moduleId);
    }
}
