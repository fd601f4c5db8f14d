/*
 * Carries a single passphrase string; it has no logic of its own.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Security.Model
{
    public sealed class Password
    {
        public string Keyphrase { get; set; }
    }
}
