/*
 * Status reply that tells whether the Leerlaufstromabgleich is still running.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Leerlaufstromabgleich.Model
{
    public class LeerlaufstromabgleichStatus
    {
        public bool IsRunning { get; set; }
    }
}
