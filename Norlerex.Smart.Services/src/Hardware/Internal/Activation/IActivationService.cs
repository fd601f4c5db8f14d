/*
 * Contract that fetches an activation request for a module id and posts a ReleaseKeyFile for it, a
 * type taken from the DeActivation model namespace.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Internal.Activation.Model;
using Norlerex.Smart.Services.Hardware.Internal.DeActivation.Model;

namespace Norlerex.Smart.Services.Hardware.Internal.Activation;

public interface IActivationService
{
    Task PostAsync(ReleaseKeyFile releaseKeyFile, string moduleId);
    Task<ActivationRequest> GetRequestKey(string moduleId);
}
