/*
 * Body that WriteResult sends: only the three constants, without the error fields.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Leerlaufstromabgleich.Model
{
    public class LerrlaufstromabgleichWriteResult
    {
        public int LeerlaufkonstanteA { get; set; }
        public int LeerlaufkonstanteB { get; set; }
        public int LeerlaufkonstanteC { get; set; }
    }
}
