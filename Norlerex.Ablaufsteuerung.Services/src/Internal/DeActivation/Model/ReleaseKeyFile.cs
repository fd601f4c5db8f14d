/*
 * Holds a release key file as its file name and string content.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeActivation.Model
{
    public sealed class ReleaseKeyFile
    {
        public string FileName { get; set; }
        public string FileContent { get; set; }
    }
}
