/*
 * Holds a start position and an end position as integers.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model
{
    public class RelevantPosition
    {
        public int StartPosition { get; set; }
        public int EndPosition { get; set; }
    }
}
