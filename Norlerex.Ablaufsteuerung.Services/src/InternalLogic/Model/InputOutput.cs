/*
 * One numbered input or output with its display text and value.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class InputOutput
    {
        public int InOutNumber { get; set; }

        public string Text { get; set; }

        public string Value { get; set; }
    }
}
