/*
 * Holds a code range as string lower and upper limits, linked to a sequence number.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model
{
    public class CodeRangeProcessControlItem
    {
        public string LowerLimit { get; set; }
        public string UpperLimit { get; set; }
        public int SequenceNumber { get; set; }
    }
}
