/*
 * The wrapper for one program sent and received as a JSON string, which Json.NET parses again into
 * the program.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class Sequence
    {
        public string InternalLogicSequence { get; set; }

        public override string ToString()
        {
            return $"InternalLogicSequence: {InternalLogicSequence}";
        }
    }
}
