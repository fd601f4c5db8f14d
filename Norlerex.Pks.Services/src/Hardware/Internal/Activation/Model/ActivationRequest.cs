using Norlerex.Pks.Services.Hardware.Internal.DeActivation.Model;

namespace Norlerex.Pks.Services.Hardware.Internal.Activation.Model
{
    /// <summary>
    /// DTO for Requestkeyfile
    /// </summary>
    public sealed class ActivationRequest
    {
        /// <summary>
        /// RequestKeyFile
        /// </summary>
        public Hardware.Internal.Activation.Model.RequestKeyFile RequestKey { get; set; }
        /// <summary>
        /// Last valid ShutdownKey
        /// </summary>
        public ReleaseKeyFile PreviousShutDownKey { get; set; }
    }
}
