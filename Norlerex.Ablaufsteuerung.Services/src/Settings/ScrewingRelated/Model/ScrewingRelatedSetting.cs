/*
 * Plain data for screwing-related settings: main direction, start behaviour, program choice,
 * handtool program numbers, process display, timeouts and reload options.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model
{
    public class ScrewingRelatedSetting
    {
        public ScrewingRelatedSetting()
        {

        }
        public MainDirection MainDirection { get; set; }
        public ActiveInactiveEum SpeedReduction { get; set; }
        public StartMode StartMode { get; set; }
        public ProgramChoice PrgChoice { get; set; }
        public StartEnable StartEnable { get; set; }
        public StartEnableMode StartEnableMode { get; set; }
        public int PrgHandtool1 { get; set; }
        public int PrgHandtool2 { get; set; }
        public ProcessDisplay ProcessDisplay { get; set; }
        public int StartSignalTimeout { get; set; }
        /// <summary>
        /// Nullable, so a reload duration can be left unset, which an int cannot express.
        /// </summary>
        public int? ReloadDurationInMilliseconds { get; set; }
        public ActiveInactiveEum CanReloadByDisplay { get; set; }
    }
}
