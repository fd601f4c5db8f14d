using Norlerex.Smart.Services.Hardware.Internal.DeActivation.Model;

namespace Norlerex.Smart.Services.Hardware.Internal.Activation.Model;

/// <summary>
/// Describes the activation request model
/// </summary>
public sealed class ActivationRequest
{
    /// <summary>
    /// The request key file with the unique license (hardware) id
    /// </summary>
    public RequestKeyFile? RequestKey { get; set; }

    /// <summary>
    /// The previous old shut down key / release key file with the unique release key
    /// </summary>
    public ReleaseKeyFile? PreviousShutDownKey { get; set; }
}
