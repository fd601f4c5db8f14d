/*
 * The Leerlaufstromabgleich result as read back: three constants plus an error group and an error
 * number.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Leerlaufstromabgleich.Model
{
    public class LeerlaufstromabgleichReadResult
    {
        public int LeerlaufkonstanteA { get; set; }
        public int LeerlaufkonstanteB { get; set; }
        public int LeerlaufkonstanteC { get; set; }
        public int ErrorGroup { get; set; }
        public int ErrorNumber { get; set; }
    }
}
