/*
 * The wrapper that the programs endpoint replies with; its string holds JSON that is parsed again
 * into a program list.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class Programs
    {
        public string InternalLogicPrograms { get; set; }

        public override string ToString()
        {
            return $"InternalLogicPrograms: {InternalLogicPrograms}";
        }
    }
}
