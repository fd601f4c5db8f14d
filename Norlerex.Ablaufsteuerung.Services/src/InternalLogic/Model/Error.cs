/*
 * One validation error message attached to a node, step or program.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class Error
    {
        public string Message { get; set; }

        public override string ToString()
        {
            return $"Message: {Message}";
        }
    }
}
