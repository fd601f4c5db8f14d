/*
 * Holds a code range as string lower and upper limits, linked to a program number.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model
{
    public class CodeRangeItem
    {
        public string LowerLimit { get; set; }
        public string UpperLimit { get; set; }
        public int ProgramNumber { get; set; }
    }
}
