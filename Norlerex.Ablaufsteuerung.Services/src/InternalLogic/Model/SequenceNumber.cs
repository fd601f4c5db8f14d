/*
 * A program's sequence number, held as text, with the inclusive-looking integer bounds it must
 * fall within; nothing here enforces them.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class SequenceNumber
    {
        public string ActualValue { get; set; }

        public int MinimumValue { get; set; }

        public int MaximumValue { get; set; }

        public override string ToString()
        {
            return $"ActualValue: {ActualValue}, " +
                   $"MinimumValue: {MinimumValue}, " +
                   $"MaximumValue: {MaximumValue}; ";
        }
    }
}
