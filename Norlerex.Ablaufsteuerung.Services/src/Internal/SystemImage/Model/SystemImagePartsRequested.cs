/*
 * Flags that select which parts go into a generated system image. It is the body that
 * GenerateDownloadLink posts.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.SystemImage.Model
{
    public sealed class SystemImagePartsRequested
    {
        public bool ScrewdrivingSequences { get; set; }
        public bool InternalLogicSequences { get; set; }
        public bool FinalValues { get; set; }
        public bool Measurements { get; set; }
    }
}
