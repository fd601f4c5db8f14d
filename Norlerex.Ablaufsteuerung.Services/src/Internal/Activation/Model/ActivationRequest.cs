/*
 * Pairs the request key file for an activation with the previous release key file, each held as a
 * file name and string content.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeActivation.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Activation.Model
{
    public sealed class ActivationRequest
    {
        public RequestKeyFile RequestKey { get; set; }
        public ReleaseKeyFile PreviousReleaseKey { get; set; }
    }

    public sealed class RequestKeyFile
    {
        public string FileName { get; set; }
        public string FileContent { get; set; }
    }
}
